/*
 * Projects a list of PeopleType into small items that hold only the id and a trimmed short name,
 * for use as a list source. A null or empty list gives null, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Collections;
using System.Collections.Generic;

using Data.Galretia.Model.Old;

namespace Priravo.Controls.FireControls.Converter
{
    public class PeopleTypeListConverter : IValueConverter
    {
        //PeopleTypes
        #region Implementation of IValueConverter

        private class PeopleTypeList
        {
            public Guid PeopleTypeId { get; set; }           
            public string ShortName { get; set; }

            public PeopleTypeList(Guid peopleTypeId, string shortName)
            {
                PeopleTypeId = peopleTypeId;      
                // Trim is called on ShortName directly, so a null short name throws here.
                ShortName = shortName.Trim();
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList<PeopleType> listPeopleType = value as IList<PeopleType>;
            if (listPeopleType == null || listPeopleType.Count == 0)
                return null;

            List<PeopleTypeList> listPeopleTypeList = new List<PeopleTypeList>();
            // The items keep the order of the source list.
            foreach (PeopleType peopleType in listPeopleType)
                listPeopleTypeList.Add(new PeopleTypeList(peopleType.PeopleTypeId, peopleType.ShortName));

            return listPeopleTypeList;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
