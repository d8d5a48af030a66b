/*
 * Builds a snapshot of one incoming message log record for display. The constructor copies
 * identifiers, the message type code, dates and text fields from the data-model entity. The
 * setters are private, so the values stay fixed once the object is built.
 */
using Torsalin.Common.Attributes;
using Data.Galretia.Model.Old;
using System;


namespace Priravo.Common.ViewModel
{
	[ModelDodAttribute("IncomingMessageLog")]
	public class IncomingMessageLogViewModel
	{
		public Guid IncomingMessageLogId { get; private set; }
		public Guid TerId { get; private set; }

		public int? Number { get; private set; }
		public string TerName { get; private set; }
		public Guid IncomingMessageTypeId { get; private set; }
		public string IncomingMessageTypeName { get; private set; }
		public Int16 IncomingMessageTypeCode { get; private set; }
		public DateTime Date { get; private set; }

		public string Contact { get; private set; }
		public string Description { get; private set; }
		public string Location { get; private set; }
		public string Measure { get; private set; }
		public string Result { get; private set; }
		public string Receiver { get; private set; }

		public DateTime DateModify { get; private set; }



		public IncomingMessageLogViewModel(Data.Galretia.Model.Old.IncomingMessageLog im)
		{
			IncomingMessageLogId = im.IncomingMessageLogId;
			TerId = im.TerId;
			IncomingMessageTypeId = im.IncomingMessageTypeId;

			// The type code is read through the entity's Dictionaries reference, so that reference
			// must be non-null; otherwise the constructor throws NullReferenceException.
			IncomingMessageTypeCode = im.Dictionaries.Code;
			Date = im.Date;
			Contact = im.Contact;
			Description = im.Description;
			Location = im.Location;
			Measure = im.Measure;
			Result = im.Result;
			Receiver = im.Receiver;
			DateModify = im.DateModify;
		}
	}
}
