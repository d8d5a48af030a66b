using System;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.FileManagement
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class FileManager : MarshalByRefObject, IFileManager
    {
        public Stream GetFileStream(string fileName)
        {
            return new FileStream(fileName, FileMode.Open, FileAccess.Read);
        }

        public long GetFileSize(string filename)
        {
            return new FileInfo(filename).Length;
        }

        public void RemoveFile(string filename)
        {
            File.Delete(filename);
        }

        public List<string> GetDisks()
        {
            var retval = new List<string>();
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.IsReady && drive.TotalSize > 0)
                    retval.Add(drive.Name);
            }

            return retval;
        }

        public List<string> GetDirectoryContent(string dir, string[] masks)
        {
            var retval = new List<string>();
            var directory = new System.IO.DirectoryInfo(dir);

            System.IO.FileInfo[] fis = null;
            System.IO.DirectoryInfo[] dis = null;

            if (masks != null)
            {
                if (masks.Length > 0)
                {
                    var foundFiles = new List<System.IO.FileInfo>();
                    foreach (string mask in masks)
                        foundFiles.AddRange(directory.GetFiles(mask));
                    fis = foundFiles.ToArray();
                }
            }

            if (fis == null)
                fis = directory.GetFiles();

            if (fis != null)
                if (fis.Length > 0)
                    foreach (System.IO.FileInfo file in fis)
                        retval.Add(file.Name);

            if (masks != null)
            {
                if (masks.Length > 0)
                {
                    var foundDirectories = new List<System.IO.DirectoryInfo>();
                    foreach (string mask in masks)
                        foundDirectories.AddRange(directory.GetDirectories(mask));
                    dis = foundDirectories.ToArray();
                }
            }

            if (dis == null)
                dis = directory.GetDirectories();

            if (dis != null)
                if (dis.Length > 0)
                    foreach (System.IO.DirectoryInfo file in dis)
                        retval.Add(file.Name);

            return retval;
        }

        public string GetTxtFileString(string filepath, long fromLetter, int readLines)
        {
            var cont = new System.Collections.Generic.List<string>();

            if (File.Exists(filepath))
            {
                using (FileStream fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {

                    using (StreamReader rdr = new StreamReader(fileStream))
                    {

                        long l = rdr.BaseStream.Length - fromLetter;

                        if (fromLetter == 0)
                        {
                            int r = 0;

                            while (r < readLines)
                            {
                                string line = rdr.ReadLine();
                                if (line == null)
                                    break;

                                cont.Add(line);

                                r++;
                            }
                        }
                        else
                        {
                            rdr.BaseStream.Seek(fromLetter, SeekOrigin.Begin);
                            char[] part;
                            int read;

                            if (l < 50000)
                            {
                                part = new char[l];
                                read = rdr.Read(part, 0, (int)l);
                            }
                            else
                            {
                                part = new char[50000];
                                read = rdr.Read(part, 0, 50000);
                            }

                            cont.AddRange(new string(part, 0, read).Split('\n'));
                        }
                    }
                }
            }

            return string.Join("\n", cont);
        }

        public void UploadByFileStream(FileStreamDescribed inputStreamDescr)
        {
            try
            {
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(inputStreamDescr.AbsoluteFilePath)))
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(inputStreamDescr.AbsoluteFilePath));

                FileStream outputSteam = File.Open(inputStreamDescr.AbsoluteFilePath, FileMode.Create, FileAccess.ReadWrite);

                var buf = new byte[1024 * 256];

                while (true)
                {
                    var g = inputStreamDescr.FileByteStream.Read(buf, 0, 1024 * 256);

                    if (g <= 0)
                        break;

                    outputSteam.Write(buf, 0, g);
                }


                outputSteam.Flush();
                outputSteam.Close();
                inputStreamDescr.FileByteStream.Close();

            }
            catch (Exception ex)
            {
                TraceLog.ErrorTrace("UploadByFileStream", ex);
            }
        }
    }
}
