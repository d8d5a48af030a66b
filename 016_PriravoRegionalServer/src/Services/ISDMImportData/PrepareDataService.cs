using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Fire statistics gathered for a summary; counts and areas are whole numbers.
    /// </summary>
    public class ParseFireData
    {
        public int TotalFireCount;
        public int TotalFireArea;
        public int TotalLesnArea;
        public System.Collections.Specialized.StringCollection Leshoz;
        public string Zona;
        public List<ISDMFireExclusionReason> FireReasonsList;

        public void AddFireData(ParseFireData fireData)
        {
        }
    }

    /// <summary>
    /// Carries a progress message for the user; every property is set only through the constructor.
    /// </summary>
    public class UserMessageEventArgs : EventArgs
    {
        public object Message { get; private set; }

        public string Subject { get; private set; }

        public string TaskName { get; private set; }

        public int State { get; private set; }

        public int Percent { get; private set; }
        
        public UserMessageEventArgs(object message, string subject, string taskName, int state, int percent)
        {
            Message = message;
            Subject = subject;
            TaskName = taskName;
            State = state;
            Percent = percent;
        }
    }
}
