/*
 * WCF message contract identifying a program to the updater; AutomatedArchiveLoader fills name,
 * version, IsServer and session Guid but leaves FilesHash unset.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Torsalin.Updater
{
    [MessageContract]
    public class UpdateProgramInfo
    {
        [MessageBodyMember]
        public string Version;
        [MessageBodyMember]
        public string ProgramName;
        [MessageBodyMember]
        public Dictionary<string, byte[]> FilesHash;
        [MessageBodyMember]
        public bool IsServer;
        [MessageBodyMember]
        public Guid Guid;
    }
}
