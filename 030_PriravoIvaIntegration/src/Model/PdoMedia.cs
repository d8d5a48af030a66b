using System;

namespace Priravo.Iva.Integration.Model
{
    /// <summary>
    /// Media item attached to an event (PdoId). Preview and Video are plain strings; the nullable
    /// storage ids are separate, so a record may carry either form or neither.
    /// </summary>
    public class PdoMedia
    {
        /// <summary>
        /// Идентификатор контединта формируемый система
        /// </summary>
        public Guid PdoMediaId
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор события
        /// </summary>
        public Guid PdoId
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор камеры источника в СМО
        /// </summary>
        public Guid CameraId
        {
            get;
            set;
        }

        /// <summary>
        /// Название камеры источника
        /// </summary>
        public String CameraName
        {
            get;
            set;
        }

        /// <summary>
        /// Видеопревью
        /// </summary>
        public String Preview
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор превью в системе сохранения контентов
        /// </summary>
        public Guid? PreviewFileStorageInfoId
        {
            // Null means no preview is held in content storage.
            get;
            set;
        }

        /// <summary>
        /// Идентификатор контента в системе сохранения контентов
        /// </summary>
        public Guid? MediaFileStorageInfoId
        {
            // Null means the media itself is not held in content storage.
            get;
            set;
        }

        /// <summary>
        /// Видео
        /// </summary>
        public String Video
        {
            get;
            set;
        }

        /// <summary>
        /// Дата поступления контента
        /// </summary>
        public DateTime Discovered
        {
            // Holds whatever DateTime kind the source supplies; no conversion is done here.
            get;
            set;
        }

        /// <summary>
        /// Просмотрено
        /// </summary>
        public Boolean IsViewed
        {
            get;
            set;
        }
    }
}
