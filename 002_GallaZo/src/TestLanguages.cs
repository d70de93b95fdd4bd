namespace GallaZo
{
    public class TestLanguages
    {
        /// <summary>
        /// Sets the resource culture to fr-FR for every later lookup, whatever culture is passed
        /// in. Returns an empty string when a resource lookup throws.
        /// </summary>
        public static string LanguageTest(string culture, string uiCulture)
        {
            GallaZo.Properties.Strings.Culture = new System.Globalization.CultureInfo("fr-FR");

            string test = "";

            try
            {
                string north = GallaZo.Properties.Strings.North;
                string east = GallaZo.Properties.Strings.East;
                string elev = GallaZo.Properties.Strings.Elevation;
                string antennaHeight = GallaZo.Properties.Strings.Antenna;

                // Output is the two inputs followed by the four looked-up labels, separated by
                // spaces.
                test = string.Format("{0} {1} {2} {3} {4} {5}", culture, uiCulture,
                    north, east, elev, antennaHeight);
            }
            catch (System.Exception)
            {

            }

            return test;
        }

    }
}
