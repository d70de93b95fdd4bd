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
                case csdRecordTypes.csdUnknown:
                    return Strings.Undefined;
                case csdRecordTypes.csdEllipsoid:
                    return Strings.Ellipsoid;

                case csdRecordTypes.csdDatum:
                    return Strings.Datum;
                case csdRecordTypes.csdMolodenskyDatum:
                    // Both Molodensky record types show the same name.
                    return Strings.Molodensky + " " + Strings.Datum;
                case csdRecordTypes.csdThreeParameterDatum:
                    return "";
                case csdRecordTypes.csdSevenParameterDatum:
                    return Strings.SevenParameter + " " + Strings.Datum;
                case csdRecordTypes.csdGridDatum:
                    return Strings.GridFile + " " + Strings.Datum;
                case csdRecordTypes.csdWGS84Datum:
                    // No space is added between WGS84 and Datum, unlike the other datum names.
                    return Strings.WGS84 + Strings.Datum;
                case csdRecordTypes.csdMolodenskyBadekasDatum:
                    return Strings.Molodensky + " " + Strings.Datum;

                case csdRecordTypes.csdGeoid:
                    return Strings.Geoid;
                case csdRecordTypes.csdGridGeoid:
                    return Strings.GridFile + " " + Strings.Geoid;
                case csdRecordTypes.csdConstantSeparationGeoid:
                    return Strings.ConstantSeparation + " " + Strings.Geoid;
                case csdRecordTypes.csdSiteCalibratedGeoidRecord:
                    return Strings.SiteCalibrated + " " + Strings.Geoid;


                case csdRecordTypes.csdZone:
                    return Strings.MappingPlaneZone;
                case csdRecordTypes.csdAlbersEqualAreaConicZone:
                    return Strings.AlbersEqualAreaConic;
                case csdRecordTypes.csdCassiniZone:
                    return Strings.Cassini;
                case csdRecordTypes.csdKrovakZone:
                    return Strings.Krovak;
                case csdRecordTypes.csdLambertConformalConicOneParallelZone:
                    return Strings.LambertConformalOneParallel;
                case csdRecordTypes.csdMercatorZone:
                    return Strings.Mercator;
                case csdRecordTypes.csdNewZealandMapGridZone:
                    return Strings.NewZealandMapGrid;
                case csdRecordTypes.csdObliqueConformalConicZone:
                    return Strings.ObliqueConic;
                case csdRecordTypes.csdObliqueMercatorAzimuthZone:
                    return Strings.ObliqueMercator;
                case csdRecordTypes.csdObliqueStereographicZone:
                    return Strings.ObliqueStereo;
                case csdRecordTypes.csdPlaneZone:
                    return Strings.Plane;
                case csdRecordTypes.csdStereographicZone:
                    return Strings.Stereographic;
                case csdRecordTypes.csdRDStereographicZone:
                    return Strings.RDStereographic;
                case csdRecordTypes.csdTransverseMercatorZone:
                    return Strings.TransverseMercator;
                case csdRecordTypes.csdUnitedKingdomNationalGridZone:
                    return Strings.UKNatGrid;
                case csdRecordTypes.csdDenmarkZone:
                    return Strings.Denmark;
                case csdRecordTypes.csdHungarianEOVZone:
                    return Strings.HungarianEOV;
                case csdRecordTypes.csdLambertConformalConicTwoParallelZone:
                    return Strings.LambertTwoParallel;
                case csdRecordTypes.csdObliqueMercatorTwoPointsZone:
                    return Strings.ObliqueMercatorTwoPoints;
                case csdRecordTypes.csdDoubleStereographicZone:
                    return Strings.DoubleStereo;
                case csdRecordTypes.csdGridZone:
                    return Strings.GridZone;

                case csdRecordTypes.csdZoneGroup:
                    return Strings.ZoneGroup;

                case csdRecordTypes.csdSite:
                    return Strings.Site;
                case csdRecordTypes.csdZoneBasedSite:
                    return Strings.ZoneBasedSite;
                case csdRecordTypes.csdDirectCalibratedSite:
                    return Strings.DirectCalibratedSite;

                case csdRecordTypes.csdPreviousComputedBD:
                    return "";

                case csdRecordTypes.csdRecordCollection:
                    return Strings.RecordCollection;
                case csdRecordTypes.csdDatumRecordCollection:
                    return Strings.DatumRecordCollection;
                case csdRecordTypes.csdDatabase:
                    return Strings.Database;
                case csdRecordTypes.csdError:
                    return "";
                default:
                    return "";
            }
        }
    }
}
