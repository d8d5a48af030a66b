/*
 * Looks up the user whose UserId equals the Guid from the first binding in the user list from the
 * second binding, and formats that user as a last name followed by first and middle initials.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using System.Collections.Generic;
using System.Collections;

namespace Torsalin.UI.Audit.Converters
{
    using Data.Common.Model;
    using Torsalin.Common.Querying;
    using Torsalin.MetaData;

    public class UserIdAndUsers2LoginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2) return null;
           if (!(values[0] is Guid usrId)) return null;

            // If the second value is not a sequence at all, the raw id is shown instead of a name.
            if (!(values[1] is IEnumerable)) return values[0];
            if ((((IEnumerable<User>)values[1]).FirstOrDefault(u => u.UserId == usrId) is User usr))
            {
                return ShortDisplayName(usr);
            }

            // A known list with no matching user gives null, unlike a missing list, which gives
            // back the id.
            return null;
        }
       
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
        private static string ShortDisplayName(object user)
        {
            if(user is User usrModel) 
            {
                // FirstName and MiddleName must be non-empty because their first characters are
                // indexed; "Lastname", "First", "Middle" gives "Lastname F. M.".
                return $@"{usrModel.LastName} {usrModel.FirstName[0]}. {usrModel.MiddleName[0]}.";
            }
            return user.ToString();
        }
    }
}
