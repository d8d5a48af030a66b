/*
 * Migration 1650 adds two _AbonentRouting rows in one Insert, both on channel 14. Order 64000
 * pairs own mask '64001' with mask '64???' without retranslation. Order 64010 pairs own mask
 * '64???' with mask '?????' and retranslates through '64001'.
 */
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;


namespace UpdateDb.Galretia.Year2013
{
    [Migration(1650)]
    public class v1650AddSahalinRouting : IMigration
    {
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return @"Добавление роутинга для Сахалина"; }
        }

        public void Apply()
        {
            // Insert takes the list of model objects; cRetranslateVip is null on the row that does
            // not retranslate.
            var data = new List<AbonentRouting01032012>
            {
                new AbonentRouting01032012
                {
                    cMyMaskVip = "64001",
                    cMaskVip = "64???",
                    cRetranslateVip = null,
                    nChannelSub = 14,
                    lRetranslate = false,
                    nOrder = 64000
                },
                new AbonentRouting01032012
                {
                    cMyMaskVip = "64???",
                    cMaskVip = "?????",
                    cRetranslateVip = "64001",
                    nChannelSub = 14,
                    lRetranslate = true,
                    nOrder = 64010
                }
            };

            Database.Insert("_AbonentRouting", data);
        }

        /// <summary>
        /// Empty, so rolling back leaves both routing rows in _AbonentRouting.
        /// </summary>
        public void Revert()
        {
        }
        #endregion
    }
}
