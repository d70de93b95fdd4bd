namespace GallaZo
{
    /// <summary>
    /// Point label options for the survey map.
    /// </summary>
    public class SurveyMapOptions
    {
        public bool ShowPointName { get; set; }
        public bool ShowPointDescription { get; set; }
        public bool ShowPointCode { get; set; }

        /// <summary>
        /// True when at least one point label is switched on.
        /// </summary>
        public bool ShowSmartLabels
        {
            get
            {
                return ShowPointName || ShowPointDescription || ShowPointCode;
            }
        }

    }
}
