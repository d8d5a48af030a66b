using System;
using System.Collections;
using System.Collections.Generic;
using Torsalin.Common.Notification;
using Torsalin.UI.Authentication;
using Torsalin.UI.Notification;
using Torsalin.UI.StartClient;
using Torsalin.UI.WPF.Classes;
using Torsalin.UI.WPF.StartClient;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class StartStepsTests
    {
        private class Step : BaseInitialization
        {
            private readonly Action<Step> work;

            public Step(Action<Step> work) : base("Шаг", "Восстановление", "Описание") { this.work = work; }

            public void Done() { this.progress = 100; }

            public void Fail(string message) { this.errorMessage = message; throw new InvalidOperationException("сбой"); }

            protected override void executeWithoutTryCatch(IAuthenticationForm form) { this.work(this); }
        }

        [Fact]
        public void StepSucceedsOnlyWhenItReachesFullProgress()
        {
            Assert.True(new Step(s => s.Done()).Execute(null).Result);
            Assert.False(new Step(s => { }).Execute(null).Result);
        }

        [Fact]
        public void FailingStepReportsItsMessageOrTheExceptionAndCannotRepair()
        {
            var withMessage = new Step(s => s.Fail("Нет связи")).Execute(null);
            Assert.False(withMessage.Result);
            Assert.Equal("Нет связи", withMessage.ErrorMessage);
            Assert.Equal("Описание", withMessage.DescriptionMessage);

            Assert.Equal("сбой", new Step(s => s.Fail(null)).Execute(null).ErrorMessage);

            var repaired = new Step(s => s.Done()).TryRepair(null);
            Assert.False(repaired.Result);
            Assert.Equal("Восстановление", repaired.ErrorMessage);
        }

        [Fact]
        public void MergedResultFailsOnceAnyStepFailsAndKeepsTheLastMessage()
        {
            var merged = new ScreenInitStruct { Result = true }
                .MergeWith(new ScreenInitStruct { Result = false, ErrorMessage = "первая" })
                .MergeWith(new ScreenInitStruct { Result = true })
                .MergeWith(new ScreenInitStruct { Result = false, ErrorMessage = "вторая", WindowShowed = true });
            Assert.False(merged.Result);
            Assert.Equal("вторая", merged.ErrorMessage);
            Assert.True(merged.WindowShowed);
        }

        private class Licence { public string Message; }

        private class TypedSubscriber : IEntityMonitorSubscriber<Licence>
        {
            public readonly List<Licence> Got = new List<Licence>();

            public void Notify(EntityMonitorEvent monitorEvent, ICollection<Licence> entities)
            {
                if (monitorEvent == EntityMonitorEvent.Added) this.Got.AddRange(entities);
            }
        }

        private class PlainSubscriber : IEntityMonitorSubscriber
        {
            public int Count;

            public void Notify(EntityMonitorEvent monitorEvent, ICollection entities) { this.Count += entities.Count; }
        }

        [Fact]
        public void MonitorHandsEntitiesToSubscribersOfTheirTypeUntilTheyUnsubscribe()
        {
            var monitor = new EntityMonitor();
            var typed = new TypedSubscriber();
            var plain = new PlainSubscriber();
            monitor.Subscribe(typed);
            monitor.Subscribe(typeof(Licence), plain);

            monitor.Notify(EntityMonitorEvent.Added, typeof(Licence), (object)new Licence { Message = "отказ" });
            monitor.Notify(EntityMonitorEvent.Added, "другой тип");
            Assert.Equal("отказ", Assert.Single(typed.Got).Message);
            Assert.Equal(1, plain.Count);

            monitor.Unsubscribe(typed);
            monitor.Notify(EntityMonitorEvent.Added, new Licence());
            Assert.Single(typed.Got);
            Assert.Equal(2, plain.Count);
        }

        private class Form : IAuthenticationForm
        {
            public ILoginPassword LoginPassword { get; set; }
            public bool AllowSavePassword { set { } }
            public bool ResetPassword { set { } }
            public string ApplicationName { set { } }
            public string Server => "net.tcp://127.0.0.1:17010/";
            public Torsalin.Interfaces.Environment.IUser User => null;
            public void AddCombo(string label, Dictionary<object, string> list) { }
            public void SetUsersComboBox(IList<Torsalin.Interfaces.Environment.IUser> usersList) { }
            public void TryExecuteFromCurrentStage() { }
            public void SetBorderEnabled(bool enabled) { }
            public void SetProductName(string productName) { }
            public void SetErrorMessage(string message) { }
        }

        [Fact]
        public void LoginAsksForThePasswordUntilOneIsTypedAndNeedsTheAuthenticationClient()
        {
            var login = new DbConnect();
            var empty = login.Execute(new Form());
            Assert.False(empty.Result);
            Assert.Equal(StartClientStrings.EnterPassword, empty.ErrorMessage);

            // The test host's configuration names no authentication client, so the login stops there.
            var typed = login.Execute(new Form { LoginPassword = new LoginPassword("operator", "secret") });
            Assert.False(typed.Result);
            Assert.Contains("AuthenticationClientType", typed.ErrorMessage);
            Assert.False(login.TryRepair(new Form()).Result);
        }
    }
}
