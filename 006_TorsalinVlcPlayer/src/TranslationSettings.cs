/*
 * Holds the streaming and recording options and turns them into one VLC :sout option string
 * exposed as Mrl. Every option setter raises PropertyChanged for itself and for Mrl, so bound
 * views refresh the preview. AutoTranslating notifies only itself because it is not part of the
 * string. Mrl is built from a transcode block followed by a duplicate block that always keeps the
 * display and appends file, HTTP and UDP destinations when each is enabled and valid. Host:port
 * values pass through GetTranslateUri, and a value it rejects silently drops that destination.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;

namespace Torsalin.VlcPlayer
{
    /// <summary>
    /// Настройки трансляции и сохранения видеопотока
    /// </summary>
    public class TranslationSettings : INotifyPropertyChanged
    {
        private string udpPath;
        private string httpPath;
        private string filePath;
        private int videoBitRate;
        private int audioBitRate;
        private VideoCodec videoCodec;
        private AudioCodec audioCodec;
        private bool useVideo;
        private bool useAudio;
        private bool translateInUpd;
        private bool translateInFile;
        private bool translateInHttp;
        private bool autoTranslating;

        /// <summary>
        /// Путь трансляции
        /// </summary>
        public string UdpPath
        {
            get { return udpPath; }
            set { udpPath = value; OnPropertyChanged("UdpPath"); OnPropertyChanged("Mrl"); }
        }
        public string HttpPath
        {
            get { return httpPath; }
            set { httpPath = value; OnPropertyChanged("HttpPath"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Путь сохранения
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; OnPropertyChanged("FilePath"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Битрейт видео
        /// </summary>
        public int VideoBitRate
        {
            get { return videoBitRate; }
            set { videoBitRate = value; OnPropertyChanged("VideoBitRate"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Битрейт аудио
        /// </summary>
        public int AudioBitRate
        {
            get { return audioBitRate; }
            set { audioBitRate = value; OnPropertyChanged("AudioBitRate"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Видеокодек
        /// </summary>
        public VideoCodec VideoCodec
        {
            get { return videoCodec; }
            set { videoCodec = value; OnPropertyChanged("VideoCodec"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Аудиокодек
        /// </summary>
        public AudioCodec AudioCodec
        {
            get { return audioCodec; }
            set { audioCodec = value; OnPropertyChanged("AudioCodec"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Использовать видео поток
        /// </summary>
        public bool UseVideo
        {
            get { return useVideo; }
            set { useVideo = value; OnPropertyChanged("UseVideo"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Использовать аудио поток
        /// </summary>
        public bool UseAudio
        {
            get { return useAudio; }
            set { useAudio = value; OnPropertyChanged("UseAudio"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Транслировать по UDP
        /// </summary>
        public bool TranslateInUpd
        {
            get { return translateInUpd; }
            set { translateInUpd = value; OnPropertyChanged("TranslateInUpd"); OnPropertyChanged("Mrl"); }
        }
        public bool TranslateInHttp
        {
            get { return translateInHttp; }
            set { translateInHttp = value; OnPropertyChanged("TranslateInHttp"); OnPropertyChanged("Mrl"); }
        }
        /// <summary>
        /// Сохранять в файл
        /// </summary>
        public bool TranslateInFile
        {
            get { return translateInFile; }
            set { translateInFile = value; OnPropertyChanged("TranslateInFile"); OnPropertyChanged("Mrl"); }
        }

        /// <summary>
        /// Mrl is recomputed on every read, and with recording on, each read builds a new
        /// timestamped file name and may create a folder. With the constructor defaults the result
        /// is
        /// ":sout=#transcode{vcodec=WMV2,vb=1024,scale=1,}:duplicate{dst=display,dst=std{access=udp,mux=ts,dst=host:port}}".
        /// </summary>
        public string Mrl
        {
            get
            {
                return ":sout=#" + GetTransCodecString()
                    + "duplicate{dst=display" + GetFileSaveProp() + GetHTTPTransProp() + GetUdpTransProp() + "}";
            }
        }

        public bool AutoTranslating
        {
            get
            {
                return autoTranslating;
            }
            set
            {
                autoTranslating = value;
                OnPropertyChanged("AutoTranslating");
            }
        }

        /// <summary>
        /// Defaults go through the setters, so each one raises PropertyChanged, but no handler can
        /// be attached yet. UseAudio, TranslateInHttp, TranslateInFile and AutoTranslating stay
        /// false.
        /// </summary>
        public TranslationSettings()
        {
            //Настройки по умолчанию
            UseVideo = true;
            VideoCodec = VideoCodec.WMV2;
            AudioCodec = AudioCodec.mp3;
            VideoBitRate = 1024;
            AudioBitRate = 256;
            TranslateInUpd = true;
            UdpPath = "127.0.0.1:1234";
            HttpPath = null;
            // The SavedVideo folder beside the assembly is not created here; GetFileSaveProp
            // creates it the first time recording is requested.
            FilePath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "SavedVideo");
        }

        /// <summary>
        /// Returns an empty string when UDP is off or the address is rejected, so the destination
        /// simply vanishes from Mrl.
        /// </summary>
        private string GetUdpTransProp()
        {
            if (!TranslateInUpd)
            {
                return "";
            }

            string uri = GetTranslateUri("udp");
            if (uri == null)
            {
                return "";
            }

            return ",dst=std{access=udp,mux=ts,dst=" + uri + "}";
        }

        /// <summary>
        /// Mirrors the UDP case but reads HttpPath. Since HttpPath defaults to null, HTTP output
        /// appears only after a valid host:port is set.
        /// </summary>
        private string GetHTTPTransProp()
        {
            if (!TranslateInHttp)
            {
                return "";
            }

            string uri = GetTranslateUri("http");
            if (uri == null)
            {
                return "";
            }

            return ",dst=std{access=http,mux=ts,dst=" + uri + "}";
        }

        private string GetFileSaveProp()
        {
            if (!TranslateInFile)
            {
                return "";
            }

            // The name is stamped to the second in local time, so two Mrl reads within the same
            // second give the same file name.
            string fileName = string.Format("video_{0}.avi", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            if (!Directory.Exists(FilePath))
            {
                try
                {
                    Directory.CreateDirectory(FilePath);
                }
                catch (Exception)
                {
                    // If the folder cannot be created, output falls back to the user's Videos
                    // folder. This goes through the setter, raising PropertyChanged for FilePath
                    // and Mrl while Mrl itself is being computed.
                    FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos);
                }
            }

            return ",dst=std{access=file,mux=ts,dst=\"" + Path.Combine(FilePath, fileName) + "\"}";
        }

        private string GetTransCodecString()
        {
            // The non-short-circuit | gives the same truth value as || here. With only one stream
            // enabled, the other part is empty but its comma separator stays.
            if (UseVideo | UseAudio)
            {
                return "transcode{" + GetVideoCodecString() + "," + GetAudioCodecString() + "}:";
            }

            return "";
        }

        private string GetVideoCodecString()
        {
            if (UseVideo)
            {
                // Enum ToString yields the member name, so VideoCodec and AudioCodec member names
                // are what VLC receives as codec identifiers.
                return "vcodec=" + VideoCodec.ToString() + ",vb=" + VideoBitRate.ToString() + ",scale=1";
            }
            return "";
        }

        private string GetAudioCodecString()
        {
            if (UseAudio)
            {
                return "acodec=" + AudioCodec.ToString() + ",ab=" + AudioBitRate.ToString() + ",channels=2";
            }
            return "";
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot cause a null invocation.
            var localHandler = PropertyChanged;
            localHandler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Any prefix other than "udp" reads HttpPath.
        /// </summary>
        private string GetTranslateUri(string prefix)
        {
            string path;
            if (prefix == "udp")
            {
                path = UdpPath;
            }
            else
            {
                path = HttpPath;
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            // Splitting on colons must leave exactly two parts. "localhost:8080" passes as
            // ["localhost","8080"], while a bare host, an extra colon or an IPv6 literal returns
            // null.
            var dataSpl = path.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            if (dataSpl.Length != 2)
            {
                return null;
            }
            if (dataSpl[0] != "localhost")
            {
                // A match of four dot-separated numbers anywhere in the path is required, so host
                // names other than localhost return null.
                Regex regex = new Regex("([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])");
                if (!regex.Match(path).Success)
                {
                    return null;
                }
            }
            else
            {
                // Localhost is replaced by the numeric loopback address; for example,
                // "localhost:8080" comes out with that address and port 8080.
                dataSpl[0] = "127.0.0.1";
            }
            string ipAddres = dataSpl[0];
            int port = 0;
            // The port is reparsed and reformatted, so "0080" becomes 80, and a non-numeric port
            // returns null.
            if (!int.TryParse(dataSpl[1], out port))
            {
                return null;
            }

            return string.Format("{0}:{1}", ipAddres, port);
        }
    }
}
