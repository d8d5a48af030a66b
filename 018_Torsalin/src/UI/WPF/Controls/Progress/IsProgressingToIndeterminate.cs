using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Torsalin.UI.WPF.Controls.Progress
{
    /// <summary>
    /// Класс переводит видимость переменной IsProgressing
    /// к свойфтву компонента Indeterminate
    /// значение будет TRUE когда RefreshProgress.IsVisible =False
    /// достаточно установитиь в Binding "converter="
    /// </summary>
   class IsProgressingToIndeterminate : IValueConverter
   {
       /// <summary>
       /// Returns false when the flag is true and true when it is false, so a bar bound to this is
       /// indeterminate only while the flag is off.
       /// </summary>
       public object Convert(object value,Type targetType, object parameter, CultureInfo culture)
       {
           // A null value yields null rather than a bool; only a boxed bool is expected, since any
           // other type fails the cast below.
           if (value != null)
           {
               if ((bool)value)
                  return false; 
               else return true; 
               
           }
           return null;
       }
       /// <summary>
       /// Binding back to the source always gives null, so use this only in one-way bindings.
       /// </summary>
       public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
       {
           return null;
       }
   }
    /// <summary>
    /// Класс переводит видимость переменной IsCancelling 
    /// к свойфтву компонента Visibility
    /// достаточно установитиь в Binding "converter="
    /// </summary>    
       class IsCancellingToVisibility : IValueConverter
  {
      /// <summary>
      /// A true flag gives Hidden rather than Collapsed, so the element still keeps its layout
      /// space.
      /// </summary>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
          if (value != null)
          {
              if ((bool)value)
                  return Visibility.Hidden;
              else return Visibility.Visible;
             
          }
          return null;
      }
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
          return null;
      }
  }
    /// <summary>
       /// Класс переводит видимость переменной IsProgressing 
       /// к свойфтву компонента Visibility
       /// достаточно установитиь в Binding "converter="
    /// </summary>    
       class IsProgressingVisibility : IValueConverter
       {
           /// <summary>
           /// True gives Visible and false gives Hidden; space stays reserved either way, so the
           /// layout does not jump as the flag toggles.
           /// </summary>
           public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
           {
               if (value != null)
               {
                   if ((bool)value)
                       return Visibility.Visible;
                   else return Visibility.Hidden;

               }
               // A null value yields null rather than a Visibility.
               return null;
           }
           public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
           {
               return null;
           }
       }
}
