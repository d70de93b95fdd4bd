namespace SurveyFileDll
{
    /// <summary>
    /// Values are ordered so that &gt;= comparisons select format features, e.g. the record size
    /// header from 5.2.0 on.
    /// </summary>
    public enum SurveyFileVersion
    {
        Unknown = -1,
        SurveyPro5_0_0 = 1,
        SurveyPro5_0_1 = 2,
        SurveyPro5_1_0 = 100,
        SurveyPro5_2_0 = 200,
        SurveyPro5_3_0 = 300,
        SurveyPro5_4_0 = 400,
        SurveyPro5_5_0 = 500,
        SurveyPro5_6_0 = 600,
        SurveyPro5_7_0 = 700,
        SurveyPro5_8_0 = 800,
        SurveyPro6_0_0 = 900,
        SurveyPro6_1_0 = 1000,
        SurveyPro6_2_0 = 1100,
        SurveyPro6_3_0 = 1200,
        SurveyPro6_4_0 = 1300,
        SurveyPro6_5_0 = 1400,
        SurveyPro_Next = 1500,
    }
}
