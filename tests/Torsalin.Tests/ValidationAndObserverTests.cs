using System;
using System.Globalization;
using System.Threading;
using Torsalin.Common.Observer;
using Torsalin.Common.Threading;
using Torsalin.Exceptions;
using Torsalin.MetaData.Configuration.DOD.Rules;
using Xunit;

namespace Torsalin.Tests
{
    public class ValidationAndObserverTests
    {
        [Fact]
        public void RangeRuleRejectsOutOfRangeAndExtraDigits()
        {
            var rule = new RangeRule(typeof(decimal)) { MinValue = 1, MaxValue = 10, Precision = 1 };

            rule.Validate(10m, CultureInfo.InvariantCulture);
            var range = Assert.Throws<ValidationException>(() => rule.Validate(11, CultureInfo.InvariantCulture));
            Assert.Contains("10", range.Message);
            Assert.Throws<ValidationException>(() => rule.Validate(1.25m, CultureInfo.InvariantCulture));
        }

        private class Subject : ObservableSubject
        {
            public Subject() { observableSubjectWorker = new AsynchronousSealedWorker(null); }
        }

        private class Observer : IObserver
        {
            public readonly ManualResetEvent Got = new ManualResetEvent(false);
            public object Data;
            public void Update(object obj) { Data = ((DisposableUpdateObject)obj).SourceData; Got.Set(); }
            public void StartObserve() { }
            public void StopObserve() { }
        }

        [Fact]
        public void SubjectDeliversQueuedObjectToObserversOnItsWorker()
        {
            using (var subject = new Subject())
            {
                var observer = new Observer();
                subject.AddObserver(observer);
                subject.StartNotify();
                subject.NotifyObservers("fire");
                Assert.True(observer.Got.WaitOne(5000));
                Assert.Equal("fire", observer.Data);
                subject.StopNotify();
            }
        }

        [Fact]
        public void ValidateFaultCarriesTheValidationEntries()
        {
            var fault = new Torsalin.Common.Querying.ValidateFault(new ValidationException("Дата пожара не указана"));
            Assert.Equal("Дата пожара не указана", Assert.Single(fault.ErrorList).Message);

            var entry = new ValidationErrorInfo { NativePropertyName = "Площадь", Message = "меньше нуля" };
            var listFault = new Torsalin.Common.Querying.ValidateFault(new ValidationListException(new System.Collections.Generic.List<ValidationErrorInfo> { entry }));
            Assert.Same(entry, Assert.Single(listFault.ErrorList));
        }
    }
}
