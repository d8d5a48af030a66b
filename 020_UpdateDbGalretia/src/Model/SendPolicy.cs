/*
 * Pairs an abonent group, a message type and an abonent with a flag that says whether the pairing
 * is added or removed, and renders all of them as one key string.
 */
namespace UpdateDb.Galretia.Model
{
    using UpdateDb.Galretia.Year2012.Model;

    public class SendPolicy
    {
        public SendPolicy(
            AbonentGroup01032012 abonentGroup, MessageType01032012 messageType, Abonent01032012 abonent, bool _isAddedOrRemoved)
        {
            this.Abonent = abonent;
            this.AbonentGroup = abonentGroup;
            this.MessageType = messageType;
            this.IsAddedOrRemoved = _isAddedOrRemoved;
        }

        public Abonent01032012 Abonent { get; set; }

        public AbonentGroup01032012 AbonentGroup { get; set; }

        public MessageType01032012 MessageType { get; set; }

        /// <summary>
        /// Can only be set through the constructor.
        /// </summary>
        public bool IsAddedOrRemoved { get; private set; }

        /// <summary>
        /// The key is the sign, then group cName, message type and abonent, joined by underscores,
        /// as in "+G_T_A". A null group or abonent throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "{0}{1}_{2}_{3}", 
                this.IsAddedOrRemoved ? "+" : "-", 
                this.AbonentGroup.cName, 
                this.MessageType.ToString(), 
                this.Abonent.ToString());
        }
    }
}
