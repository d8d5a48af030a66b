/*
 * Holds data for one topic: its name, subscriber count, number and Guid identifier. Each is a
 * field-backed property with no validation or change notification, so any value is stored exactly
 * as given.
 */
using System;

namespace Torsalin.UI.Notification.Model
{
    public class TopicModel
    {
        private String topicName;
        public string TopicName
        {
            get { return topicName; }
            set { topicName = value; }
        }

        private Int32 subscribersCount;
        public Int32 SubscribersCount
        {
            get { return subscribersCount; }
            set { subscribersCount = value; }
        }

        private Int32 topicNumber;
        public Int32 TopicNumber
        {
            get { return topicNumber; }
            set { topicNumber = value; }
        }

        private Guid topicId;
        public Guid TopicId
        {
            get { return topicId; }
            set { topicId = value; }
        }
    }
}
