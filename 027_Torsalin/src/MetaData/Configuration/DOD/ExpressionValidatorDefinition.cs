/*
 * Holds three string settings for a validator (Expression, Message and MessageParameters) as
 * serializable data members added on top of ValidatorBaseDefinition.
 */
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;
using Torsalin.Common;

namespace Torsalin.MetaData.Configuration.DOD
{
    [DataContract]    
    [RegisterAsKnownType]
    public class ExpressionValidatorDefinition : ValidatorBaseDefinition
    {
        /// <summary>
        /// Backing fields for the three data members; each starts as null and stays null when its
        /// member is absent from the serialized data.
        /// </summary>
        private string expression;
        private string message;
        private string messageParameters;

        public ExpressionValidatorDefinition()
        {
        }

        public ExpressionValidatorDefinition(string name, bool listValidator, string expression)
        {
        }

        public ExpressionValidatorDefinition(string name, bool listValidator, string expression, string message, string messageParameters)
        {
        }

        /// <summary>
        /// Public getter and setter, so any caller can replace the expression after the object is
        /// built.
        /// </summary>
        [DataMember]
        public string Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                this.expression = value;
            }
        }
        
        [DataMember]
        public string Message
        {
            get
            {
                return this.message;
            }
            // The setter is private, so callers cannot set this member, while
            // DataContractSerializer still writes through private setters when it deserializes.
            private set
            {
                this.message = value;
            }
        }
        
        
        [DataMember]
        public string MessageParameters
        {
            get
            {
                return this.messageParameters;
            }
            private set
            {
                this.messageParameters = value;
            }
        }
    }
}
