/*
 * Turns failed saves into readable client errors. SaveObject passes any exception to
 * CheckException. CheckException follows InnerException links until it finds a FaultException. If
 * the fault is a ServerContextFault whose message holds a line starting with 547, the constraint
 * name is taken from that line and looked up in the C_Constraints table. A match becomes a
 * ClientContextException carrying the stored description. Anything else is thrown back unchanged.
 */
using System;
using System.Linq;
using System.ServiceModel;
using ReferenceCollector = Torsalin.ReferenceCollector;
using Torsalin;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Services;

namespace Priravo.Client.Logic
{
    public class PriravoCCObjectProvider<T> : ClientContextObjectProvider<T> where T : class
    {
        public override void SaveObject(object obj)
        {
            try
            {
                base.SaveObject(obj);
            }
            catch (Exception ex)
            {
                // Rethrows whatever CheckException picks, which may be an inner exception rather
                // than the one caught here.
                throw CheckException(ex);
            }
        }

        /// <summary>
        /// Проверяет сложные ошибки сервера на предмет констрейнтов
        /// </summary>
        private Exception CheckException(Exception ex)
        {
            var fex = ex as FaultException;
            if (fex == null)
            {
                // A chain with no fault anywhere yields its innermost exception, so for A wrapping
                // B, B is thrown instead of A.
                return ex.InnerException == null
                    ? ex
                    : CheckException(ex.InnerException);
            }

            var serverFex = fex as FaultException<ServerContextFault>;
            if (serverFex != null)
            {
                var message = serverFex.Detail.Message;
                // The match needs 547 at the start of a line after the first, followed by a space,
                // so the First call below always finds a line.
                if (message.Contains("\n547 "))
                {
                    // Splits on both \r\n and bare \n line breaks, so the line starting with 547
                    // is found whichever line break the message uses.
                    var msgLines = message.Split(new [] { "\r\n", "\n" }, StringSplitOptions.None);
                    var trueMessage = msgLines.First(x => x.StartsWith("547"));

                    // Captures the first three double-quoted pieces of the line; for 547 x "A" y
                    // "B" z "C", Groups[1] is A. The match fails when fewer than three quoted
                    // pieces appear.
                    var pattern = "[^\"]*\"([^\"]*)\"[^\"]*\"([^\"]*)\"[^\"]*\"([^\"]*)\"";
                    var regex = new System.Text.RegularExpressions.Regex(pattern);

                    var match = regex.Match(trueMessage);
                    if (match.Success)
                    {
                        var ckName = match.Groups[1].Value;

                        var cntx = ReferenceCollector.RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();

                        var ckDescription = cntx.GetList<Data.Galretia.Model.Old.C_Constraints>(q => q.Where(x => x.name == ckName)).FirstOrDefault();
                        // When no constraint row has that name, control falls through and the
                        // original fault is returned.
                        if (ckDescription != null)
                        {
                            var msg  = "Не выполняется условие: " + ckDescription.value;
                            return serverFex.InnerException == null
                                ? new ClientContextException(msg)
                                : new ClientContextException(msg, serverFex.InnerException);
                        }
                    }
                }
            }

            return ex;
        }
    }
}
