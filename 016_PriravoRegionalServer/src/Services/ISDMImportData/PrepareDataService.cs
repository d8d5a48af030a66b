/*
 * ParseFireData holds a fire summary (count, areas, forestries, zone and exclusion reasons), and
 * AddFireData merges other summaries into it. UserMessageEventArgs is an immutable event payload
 * that carries a message together with its subject, task name, state and percent.
 */
using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public class ParseFireData
    {
        public int TotalFireCount;
        public int TotalFireArea;
        public int TotalLesnArea;
        public System.Collections.Specialized.StringCollection Leshoz;
        public string Zona;
        public List<ISDMFireExclusionReason> FireReasonsList;

        /// <summary>
        /// Adds another summary: counts and areas are summed, forestries and exclusion reasons are
        /// added once each, and the zone is kept from the first summary that names one.
        /// </summary>
        public void AddFireData(ParseFireData fireData)
        {
            TotalFireCount += fireData.TotalFireCount;
            TotalFireArea += fireData.TotalFireArea;
            TotalLesnArea += fireData.TotalLesnArea;
            // Lazy creation allows merging into a freshly constructed instance whose collections
            // are still null.
            if (Leshoz == null)
                Leshoz = new System.Collections.Specialized.StringCollection();
            if (fireData.Leshoz != null)
                foreach (var leshoz in fireData.Leshoz)
                    if (!Leshoz.Contains(leshoz))
                        Leshoz.Add(leshoz);
            // An empty zone counts as missing, so a later summary can still supply one.
            if (string.IsNullOrEmpty(Zona))
                Zona = fireData.Zona;
            if (FireReasonsList == null)
                FireReasonsList = new List<ISDMFireExclusionReason>();
            if (fireData.FireReasonsList != null)
                foreach (var reason in fireData.FireReasonsList)
                    if (!FireReasonsList.Exists(x => x.Id == reason.Id))
                        FireReasonsList.Add(reason);
        }
    }

    public class UserMessageEventArgs : EventArgs
    {
        public object Message { get; private set; }

        public string Subject { get; private set; }

        public string TaskName { get; private set; }

        public int State { get; private set; }

        public int Percent { get; private set; }
        
        /// <summary>
        /// Values are set only here because the setters are private.
        /// </summary>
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
