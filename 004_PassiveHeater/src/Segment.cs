/*
 * Holds a distance and a temperature as strings. The properties pass values straight through
 * without parsing or checks, so any string, null included, is stored as given.
 */
namespace PassiveHeater
{
    public class Segment
    {
        #region "Fields"

        private string _distance;
        private string _temperature;
        #endregion

        #region "Properties"

        public string Distance
        {
            get { return _distance; }
            set
            {
               _distance = value;
            }
        }        
        public string Temperature
        {
            get { return _temperature; }
            set
            {
                _temperature = value;
            }
        }
        #endregion
    }
}
