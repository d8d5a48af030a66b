/*
 * Declares a remoting-capable manager marked Manageable: because it derives from
 * MarshalByRefObject, clients in another application domain call it through a proxy by reference.
 * Its private fields hold a size, a bitmap with its Graphics, a lock object, and picture bytes
 * with a timestamp.
 */
using System;
using System.Drawing;

using Torsalin.Common.Management;

namespace Torsalin.Server.Services.Remote
{
    /// <summary>
    /// Управляет удаленным доступом.
    /// </summary>
    [Manageable]
    public partial class RemoteManager : MarshalByRefObject, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса RemoteManager.
        /// </summary>
        public RemoteManager()
        {
        }

        #endregion
        #region Private Fields

        private bool disposed;

        private int width;
        private int height;

        private Bitmap backGround;
        private Graphics graphics;

        object lockObject;

        private byte[] curPicture;
        private DateTime curPictureTime;

        #endregion
        #region IDisposable

        #region Methods

        public void Dispose()
        {
        }

        private void Dispose(bool disposing)
        {
        }

        #endregion

        #endregion
        #region Methods

        /// <summary>
        /// Every call returns null, so a caller must handle a null array.
        /// </summary>
        public byte[] GetPicture()
        {
            return null;
        }

        private byte[] ConvertToJpgByte(Bitmap bmp)
        {
            return null;
        }

        #endregion
    }
}
