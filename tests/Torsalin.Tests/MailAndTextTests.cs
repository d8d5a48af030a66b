using System;
using System.Collections.Generic;
using System.Net.Mail;
using Torsalin.Common.Extensions;
using Torsalin.Common.Mail;
using Xunit;

namespace Torsalin.Tests
{
    public class MailAndTextTests
    {
        [Fact]
        public void MailerRejectsMalformedAddressBeforeSending()
        {
            var mailer = new Mailer(new Dictionary<string, string>
            {
                { "Server", "127.0.0.1" }, { "Port", "25" }, { "EnableSsl", "false" },
                { "ClientEmail", "server@example.org" }, { "ClientPassword", "" }, { "ClientDefaultTo", "" },
                { "MaxSingleAttachSize", "1000" }, { "MaxAttachSize", "2000" }, { "IsBodyHtml", "false" }, { "MailTimeout", "1000" }
            });
            var mail = new TorsalinMail
            {
                Adresses = new List<string> { "not an address" },
                Attachments = new List<Attachment>(),
                MessageSubject = "subject"
            };

            var ex = Assert.Throws<Exception>(() => mailer.SendMessage(mail));
            Assert.Equal("Некорректный email-адрес", ex.Message);
        }

        [Fact]
        public void FirstNamesAreDeclinedByTheirEnding()
        {
            Assert.Equal("Иваном", "Иван".InInstrumentalCase());
            Assert.Equal("Андрее", "Андрей".InPrepositionalCase());
            Assert.Equal("Ольгой", "Ольга".InInstrumentalCase());
            Assert.Equal("Марии", "Мария".InPrepositionalCase());
            Assert.Equal("Анны", "Анна".InPossessiveCase());
        }

        [Fact]
        public void SearchGivesTheFirstMatchOrNothing()
        {
            Assert.Equal("17", "пожар 17 и 18".Search(@"\d+"));
            Assert.Null("пожар".Search(@"\d+"));
        }
    }
}
