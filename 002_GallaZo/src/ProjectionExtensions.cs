using GallaZo.Properties;
using static SurveyFileDll.Records.Projection;

namespace GallaZo
{
    /// <summary>
    /// Localized display names for coordinate-system record types. Any type without a label gives
    /// an empty string.
    /// </summary>
    public static class ProjectionExtensions
    {
        public static string Name(this SurveyFileDll.Records.Projection.csdRecordTypes csdType)
        {
            switch (csdType)
            {
                case csdRecordTypes.eNullRecord:
                    return Strings.Undefined;
                case csdRecordTypes.eEllipsoidRecord:
                    return Strings.Ellipsoid;

                case csdRecordTypes.eDatumBaseType:
                    return Strings.Datum;
                case csdRecordTypes.eMolodenskyRecord:
                    // Both Molodensky record types show the same name.
                    return Strings.Molodensky + " " + Strings.Datum;
                case csdRecordTypes.eThreeParameterRecord:
                    return "";
                case csdRecordTypes.eSevenParameterRecord:
                    return Strings.SevenParameter + " " + Strings.Datum;
                case csdRecordTypes.eGridFileHorizontalRecord:
                    return Strings.GridFile + " " + Strings.Datum;
                case csdRecordTypes.eWGS8xDatumRecord:
                    // No space is added between WGS84 and Datum, unlike the other datum names.
                    return Strings.WGS84 + Strings.Datum;
                case csdRecordTypes.eMolodenskyBadekasRecord:
                    return Strings.Molodensky + " " + Strings.Datum;

                case csdRecordTypes.eGeoidBaseType:
                    return Strings.Geoid;
                case csdRecordTypes.eGridFileVerticalRecord:
                    return Strings.GridFile + " " + Strings.Geoid;
                case csdRecordTypes.eConstantSeparationGeoidRecord:
                    return Strings.ConstantSeparation + " " + Strings.Geoid;
                case csdRecordTypes.eSiteCalibratedRecord:
                    return Strings.SiteCalibrated + " " + Strings.Geoid;


                case csdRecordTypes.eProjectionBaseType:
                    return Strings.MappingPlaneZone;
                case csdRecordTypes.eAlbersEqualAreaConicRecord:
                    return Strings.AlbersEqualAreaConic;
                case csdRecordTypes.eCassiniRecord:
                    return Strings.Cassini;
                case csdRecordTypes.eKrovakRecord:
                    return Strings.Krovak;
                case csdRecordTypes.eLambertConformalOneParallelRecord:
                    return Strings.LambertConformalOneParallel;
                case csdRecordTypes.eMercatorRecord:
                    return Strings.Mercator;
                case csdRecordTypes.eNewZealandMapGrid1949Record:
                    return Strings.NewZealandMapGrid;
                case csdRecordTypes.eObliqueConicRecord:
                    return Strings.ObliqueConic;
                case csdRecordTypes.eObliqueMercatorRecord:
                    return Strings.ObliqueMercator;
                case csdRecordTypes.eObliqueStereographicRecord:
                    return Strings.ObliqueStereo;
                case csdRecordTypes.ePlaneRecord:
                    return Strings.Plane;
                case csdRecordTypes.ePolarSetereographicRecord:
                    return Strings.Stereographic;
                case csdRecordTypes.eRDStereographicRecord:
                    return Strings.RDStereographic;
                case csdRecordTypes.eTransverseMercatorRecord:
                    return Strings.TransverseMercator;
                case csdRecordTypes.eUKNationalGridRecord:
                    return Strings.UKNatGrid;
                case csdRecordTypes.eDenmarkProjectionZoneRecord:
                    return Strings.Denmark;
                case csdRecordTypes.eHungarianEOVNationalGridRecord:
                    return Strings.HungarianEOV;
                case csdRecordTypes.eLambertTwoParallelRecord:
                    return Strings.LambertTwoParallel;
                case csdRecordTypes.eObliqueMercatorTwoPointRecord:
                    return Strings.ObliqueMercatorTwoPoints;
                case csdRecordTypes.eDoubleStereographicRecord:
                    return Strings.DoubleStereo;
                case csdRecordTypes.eGridZoneRecord:
                    return Strings.GridZone;

                case csdRecordTypes.eZoneGroupTypeRecord:
                    return Strings.ZoneGroup;

                case csdRecordTypes.eSiteBaseType:
                    return Strings.Site;
                case csdRecordTypes.eZoneBasedSiteRecord:
                    return Strings.ZoneBasedSite;
                case csdRecordTypes.eDirectCalibratedSiteRecord:
                    return Strings.DirectCalibratedSite;

                case csdRecordTypes.ePreviousComputedBD:
                    return "";

                case csdRecordTypes.eLastRecordOrEndOfCompositeCollection:
                    return Strings.RecordCollection;
                case csdRecordTypes.eLastDatumCollectionRecordOrEndOfCompositeCollection:
                    return Strings.DatumRecordCollection;
                case csdRecordTypes.Database:
                    return Strings.Database;
                case csdRecordTypes.err:
                    return "";
                default:
                    return "";
            }
        }
    }
}
