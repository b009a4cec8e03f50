/*
 * Maps an alarm level to the brush used to colour an alarm message, for one-way bindings only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace RemoteSW.Views
{
    /// <summary>
    /// Converter permettant d'associer la couleur du message d'alarme a afficher
    /// avec le niveau du message. Les couleurs sont metaphorisees comme suit :
    /// Idle et autres : Lavande
    /// PreAlarme : Goldenrod
    /// Alarme auxiliaire : Or
    /// Alarme feu : Rouge
    /// </summary>
    [ValueConversion(typeof(AlarmLevels), typeof(Brushes))]
    public class AlarmColorConverter : IValueConverter
    {
        /// <summary>
        /// Methode de convertion du modele vers la vue
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes the value directly, so it must be an AlarmLevels: null or any other type
            // throws instead of reaching the default branch. Idle and any unlisted level share
            // Lavender, and the shared Brushes instances are returned.
            switch ((AlarmLevels)value)
            {
                case AlarmLevels.Fire1Level:
                    return Brushes.Red;
                   
                case AlarmLevels.AuxLevel:
                    return Brushes.Gold;
                  
                case AlarmLevels.PreAlarmLevel:
                    return Brushes.Goldenrod;
                  
                case AlarmLevels.Idle:
                default:
                    return Brushes.Lavender;
            }
        }

        /// <summary>
        /// Non utilise
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Because this throws, a TwoWay or OneWayToSource binding through this converter fails
            // on update, so the converter is for display only.
            throw new System.NotSupportedException();
        }
    }
}
