/*
 * Runs the application server in the foreground of a console process and keeps it alive until the
 * user presses Enter or the server reports a critical error. ConsoleStarter passes itself to the
 * server as its listener, so CriticalServerError stores the exception and signals stopEvent.
 * ReadWithStopWaiting, polling on the main thread, sees the signal and rethrows the stored
 * exception there, which sends Run into its error path. Run is called once after construction, and
 * Dispose then closes the event.
 */
namespace Torsalin.Server.Starter
{
    using System;
    using System.Threading;

    using Torsalin.Server;
    using Torsalin.Server.Exceptions;

    public class ConsoleStarter : IApplicationServerListener, IDisposable
    {
        #region Fields

        private readonly ComandLineParameters parameters;

        /// <summary>
        /// This is a manual-reset event: once CriticalServerError sets it, it stays signaled, so
        /// any later wait returns at once.
        /// </summary>
        protected ManualResetEvent stopEvent = new ManualResetEvent(false);

        private ApplicationServer server;

        /// <summary>
        /// Assigned just before stopEvent is signaled, so a waiter that sees the signal also finds
        /// the exception.
        /// </summary>
        private Exception exception;

        private bool disposed = false;
        #endregion
        #region Ctor and Dtor
        public ConsoleStarter(ComandLineParameters parameters)
        {
            this.parameters = parameters;
        }

        ~ConsoleStarter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the finalizer and Dispose end here. The disposed flag makes a second call do
        /// nothing, and the disposing argument does not change what is done.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.stopEvent != null)
                {
                    this.stopEvent.Close();
                    this.stopEvent = null;
                }

                this.disposed = true;
            }
        }

        #endregion
        #region IService Members

        /// <summary>
        /// On a normal run the sequence is: create the server, maybe play the animation, start,
        /// wait for Enter, stop, then wait for Enter again. With -enter both waits are skipped, so
        /// the server is started and immediately stopped. The method always returns 0; errors are
        /// only shown on the console.
        /// </summary>
        public int Run()
        {
            try
            {
                this.server = new ApplicationServer(this);

                // Runs before Start, so when the animation plays it delays the server start by its
                // full length.
                this.ABitOfMagic();

                this.server.Start();

                WriteColorLine("Server started. Press <Enter> to stop server ...", ConsoleColor.Black, ConsoleColor.Green);
                Console.WriteLine("");

                if (this.parameters == null || !this.parameters.PressEnter)
                {
                    this.ReadWithStopWaiting();
                }

                // Clearing the field after Stop tells the finally block that there is nothing left
                // to stop.
                this.server.Stop();
                this.server = null;
                WriteColorLine("Server stopped. Press <Enter> to quit ...", ConsoleColor.Black, ConsoleColor.Green);
                if (this.parameters == null || !this.parameters.PressEnter)
                {
                    this.ReadWithStopWaiting();
                }
            }
            catch (Exception ex)
            {
                // Reached when construction or Start throws, and also when a critical error is
                // rethrown from the first wait. In that case the server field is still set, and
                // the finally block stops the server.
                WriteColorLine(ex.ToString(), ConsoleColor.Red, ConsoleColor.Black);
                WriteColorLine("Server error on startup. Server not fully started. Press <Enter> to stop server ...", ConsoleColor.Black, ConsoleColor.Red);
                if (this.parameters == null || !this.parameters.PressEnter)
                {
                    // Console.Read returns one character at a time, so this loops until the
                    // carriage return, 13, of an Enter press arrives; unlike ReadWithStopWaiting,
                    // it does not watch stopEvent.
                    while (Console.Read() != 13)
                    {
                    }
                }
            }
            finally
            {
                // A non-null server here means Run left the try block before its normal Stop, so
                // the server is stopped on the way out.
                if (this.server != null)
                {
                    this.server.Stop();
                    this.server = null;
                    WriteColorLine("Server stopped due error on startup. Press <Enter> to quit ...", ConsoleColor.Black, ConsoleColor.Red);
                    if (this.parameters == null || !this.parameters.PressEnter)
                    {
                        while (Console.Read() != 13)
                        {
                        }
                    }
                }
            }

            return 0;
        }
        #endregion

#pragma warning disable 162
        /// <summary>
        /// Plays a timed console animation on about one run in five, because Next(5) yields 0 to 4
        /// and only 2 passes. It also plays only in December or January, by local time.
        /// </summary>
        private void ABitOfMagic()
        {
            if(new Random().Next(5) != 2)
                return;

            var now = DateTime.Now;
            if (now.Month != 1 && now.Month != 12) return;


            const int v = 2;
            var i = 1;
            Console.WriteLine("");
            WriteColor("            ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("IAS", ConsoleColor.Red, ConsoleColor.Black);
            // The pause after row i is 780 / i^2 ms, so the rows speed up: 780 ms after the first
            // row, 195 after the second and 86 after the third.
            Thread.Sleep((int) (780/Math.Pow(i++, v)));
            WriteColor("             ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("*", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("            ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("*o*", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("           ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("*♥*o*", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("          ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColor("*", ConsoleColor.Green, ConsoleColor.Black);
            WriteColor("IAS", ConsoleColor.Red, ConsoleColor.Black);
            WriteColorLine("*o**", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("         ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("**o**♥*o*", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("        ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("**♥**o**o**", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("       ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColor("**o**♥", ConsoleColor.Green, ConsoleColor.Black);
            WriteColor("IAS", ConsoleColor.Red, ConsoleColor.Black);
            WriteColorLine("♥*o*", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("      ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("*****♥*o**o****", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("     ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("**♥**o*****o**♥**", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("    ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColor("***", ConsoleColor.Green, ConsoleColor.Black);
            WriteColor("IAS", ConsoleColor.Red, ConsoleColor.Black);
            WriteColorLine("******♥**o***", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("   ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColor("****o***♥**o**♥", ConsoleColor.Green, ConsoleColor.Black);
            WriteColor("IAS", ConsoleColor.Red, ConsoleColor.Black);
            WriteColorLine("♥**", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("        ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine("____!_!____", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            WriteColor("        ", ConsoleColor.Gray, ConsoleColor.Black);
            WriteColorLine(@"\_________/", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep((int)(780 / Math.Pow(i++, v)));
            Console.WriteLine("");
            // Prints one dot for each i = 6, 9, ..., 78, which is 25 dots. The pauses are 780 /
            // i^1.04 ms, about 121 ms after the first dot and 8 ms after the last.
            i = 6;
            for (; i <= 78; i += 3)
            {
                WriteColor(".", ConsoleColor.Green, ConsoleColor.Black);
                Thread.Sleep((int)(780 / Math.Pow(i, 1.04)));
            }
            Thread.Sleep(260);
            WriteColor("   Yo", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep(260);
            WriteColor("ho", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep(260);
            WriteColor("ho", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep(130);
            WriteColor(" !", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep(130);
            WriteColor("!", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep(130);
            WriteColor("!", ConsoleColor.Green, ConsoleColor.Black);
            Thread.Sleep(260);
            Console.WriteLine("");
            Console.WriteLine("");
        }
#pragma warning restore 162
        /// <summary>
        /// Only the background is reset to black after writing; the foreground stays at f until a
        /// later call changes it.
        /// </summary>
        private void WriteColor(string message, ConsoleColor f, ConsoleColor b)
        {
            Console.BackgroundColor = b;
            Console.ForegroundColor = f;
            Console.Write(message);
            Console.BackgroundColor = ConsoleColor.Black;
        }
        private void WriteColorLine(string message, ConsoleColor f, ConsoleColor b)
        {
            Console.BackgroundColor = b;
            Console.ForegroundColor = f;
            Console.WriteLine(message);
            Console.BackgroundColor = ConsoleColor.Black;
        }
        /// <summary>
        /// Polls in steps of timeout milliseconds: each pass waits on stopEvent, then checks for a
        /// key without blocking. A critical error ends the wait by throwing the stored exception,
        /// and Enter ends it normally. Any other key is read and discarded.
        /// </summary>
        private void ReadWithStopWaiting(int timeout = 100)
        {
            const ConsoleKey enterKey = ConsoleKey.Enter;

            bool flagQuit = false;
            while (!flagQuit)
            {
                // WaitOne returns true when the event is set; false only means the interval ran
                // out.
                if (this.stopEvent.WaitOne(timeout))
                {
                    flagQuit = true;

                    if (this.exception != null)
                    {
                        // The stored exception object is thrown again on this thread, so the catch
                        // block in Run handles it.
                        throw this.exception;
                    }
                }

                if (Console.KeyAvailable)
                {
                    if (Console.ReadKey(true).Key == enterKey)
                    {
                        // stop recived
                        flagQuit = true;
                    }
                }
            }
        }
        #region IApplicationServerListener Members

        /// <summary>
        /// Records the error and signals the event; the stop itself happens in Run once the main
        /// thread wakes.
        /// </summary>
        public void CriticalServerError(CriticalServerException exception)
        {
            this.exception = exception;
            this.stopEvent.Set();
        }

        /// <summary>
        /// Run reports the start itself once Start returns.
        /// </summary>
        public void ServerStart()
        {
        }

        /// <summary>
        /// Run reports the stop itself once Stop returns.
        /// </summary>
        public void ServerStop()
        {
        }

        #endregion
    }
}
