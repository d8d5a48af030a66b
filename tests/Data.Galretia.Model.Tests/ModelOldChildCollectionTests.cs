using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Xunit;

namespace Data.Galretia.Model.Tests
{
    public class ModelOldChildCollectionTests
    {
        /// <summary>
        /// Two new records, keys not yet given, go to one parent; both must be listed there, and
        /// detaching the second must leave the first.
        /// </summary>
        private static void BothNewStayListed<T>(ICollection<T> children, Action<T> attach, Action<T> detach) where T : new()
        {
            T first = new T(), second = new T();
            attach(first);
            attach(second);
            Assert.Equal(2, children.Count);
            Assert.Contains(children, x => ReferenceEquals(x, second));

            detach(second);
            Assert.Same(first, Assert.Single(children));
        }

        [Fact]
        public void NewAccessListEntriesOfOneGroup()
        {
            var group = new UserGroup();
            BothNewStayListed(group.AccessList, x => x.UserGroup = group, x => x.UserGroup = null);
        }

        [Fact]
        public void NewPeopleRowsOfOneResourcesRecord()
        {
            var resources = new AvailabilityResources();
            BothNewStayListed(resources.AvailabilityPeople, x => x.AvailabilityResources = resources, x => x.AvailabilityResources = null);
        }

        [Fact]
        public void NewTechnicRowsOfOneResourcesRecord()
        {
            var resources = new AvailabilityResources();
            BothNewStayListed(resources.AvailabilityTechnic, x => x.AvailabilityResources = resources, x => x.AvailabilityResources = null);
        }

        [Fact]
        public void NewChildGroupsOfOneSubscriberGroup()
        {
            var parent = new C_AbonentGroup { id = 5 };
            BothNewStayListed(parent.C_AbonentGroup1, x => x.C_AbonentGroup2 = parent, x => x.C_AbonentGroup2 = null);
        }

        [Fact]
        public void NewAffectsOfOneEmergency()
        {
            var info = new EmergencyInfo();
            BothNewStayListed(info.EmergencyAffect, x => x.EmergencyInfo = info, x => x.EmergencyInfo = null);
        }

        [Fact]
        public void NewDistrictLinksOfOneEmergency()
        {
            var info = new EmergencyInfo();
            BothNewStayListed(info.EmergencyDistrict, x => x.EmergencyInfo = info, x => x.EmergencyInfo = null);
        }

        [Fact]
        public void NewLiabilitiesOfOneEntry()
        {
            var entry = new FirePreventionLiability();
            BothNewStayListed(entry.FireLiability, x => x.FirePreventionLiability = entry, x => x.FirePreventionLiability = null);
        }

        [Fact]
        public void NewPreventionsOfOneEntry()
        {
            var entry = new FirePreventionLiability();
            BothNewStayListed(entry.FirePrevention, x => x.FirePreventionLiability = entry, x => x.FirePreventionLiability = null);
        }

        [Fact]
        public void NewQuarterAndWorkRowsOfOneReport()
        {
            var report = new Dinamika();
            BothNewStayListed(report.DinamikaKvartal, x => x.Dinamika = report, x => x.Dinamika = null);
            BothNewStayListed(report.PeopleWork, x => x.Dinamika = report, x => x.Dinamika = null);
            BothNewStayListed(report.TechnicWork, x => x.Dinamika = report, x => x.Dinamika = null);
        }

        [Fact]
        public void NewFlightLogsOfOneRoute()
        {
            var route = new Route();
            BothNewStayListed(route.FlightLog, x => x.Route = route, x => x.Route = null);
        }

        [Fact]
        public void NewLeaseholdersOfOneTer()
        {
            var ter = new Ter { TerId = Guid.NewGuid() };
            BothNewStayListed(ter.Leaseholder, x => x.Ter = ter, x => x.Ter = null);
        }

        [Fact]
        public void NewLeaseTypeLinksOfOneLeaseholder()
        {
            var leaseholder = new Leaseholder { LeaseholderId = Guid.NewGuid() };
            BothNewStayListed(leaseholder.LeaseholderLeaseType, x => leaseholder.LeaseholderLeaseType.Add(x), x => leaseholder.LeaseholderLeaseType.Remove(x));
        }

        [Fact]
        public void NewLeshozLinksOfOneLeaseholder()
        {
            var leaseholder = new Leaseholder { LeaseholderId = Guid.NewGuid() };
            BothNewStayListed(leaseholder.LeaseholderLeshoz, x => x.Leaseholder = leaseholder, x => x.Leaseholder = null);
        }

        [Fact]
        public void NewTerLinksOfOneStation()
        {
            var station = new Meteostation();
            BothNewStayListed(station.MeteostationTer, x => x.Meteostation = station, x => x.Meteostation = null);
        }

        [Fact]
        public void NewTersOfOneOkrug()
        {
            var okrug = new Okrug();
            BothNewStayListed(okrug.Ter, x => x.Okrug = okrug, x => x.Okrug = null);
        }

        [Fact]
        public void NewParticipantsOfOneProject()
        {
            var project = new TklProject();
            BothNewStayListed(project.TklParticipant, x => x.TklProject = project, x => x.TklProject = null);
        }

        [Fact]
        public void NewChannelLinksOfOneSubscriberBeforeTheirSubChannel()
        {
            var abonent = new C_Abonent { id = "A1" };
            BothNewStayListed(abonent.C_AbonentChannel, x => x.C_Abonent = abonent, x => x.C_Abonent = null);
        }

        [Fact]
        public void MovingATwinLeavesTheListedSubscriberInItsGroup()
        {
            var group = new C_AbonentGroup { id = 1 };
            var listed = new C_Abonent { id = "A1" };
            listed.C_AbonentGroup = group;
            var twin = new C_Abonent { id = "A1" };
            twin.C_AbonentGroup = group;

            twin.C_AbonentGroup = new C_AbonentGroup { id = 2 };

            Assert.Same(listed, Assert.Single(group.C_Abonent));
            Assert.Same(group, listed.C_AbonentGroup);
        }
    }
}
