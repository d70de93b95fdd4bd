/*
 * Builds the read-only display record for one projection record of a survey file, as a flat list
 * of fields whose first argument (0 to 3) gives the outline depth. CreateProjection reads the
 * projection's settings and adds sections in a fixed order: scale factor, coordinate direction,
 * then, when a zone is set, site calibrations, GNSS calibration residuals, mapping plane, datum,
 * ellipsoid and geoid. It uses state held elsewhere on the partial SurveyFileDoc:
 * CurrentProjection, to mark the active projection, and ProjectionsToGnssCalibrationResiduals, to
 * find linked residual records. ScalePpm turns a unity-based scale into parts per million for the
 * datum section.
 */
using SurveyFileDll;
using Tormero.Core;
using Tormero.DataExchange;
using SurveyFileDll.Records;
using System;
using System.Linq;
using Tormero.Line;
using ZeusApi;

namespace GallaZo
{
    public partial class SurveyFileDoc
    {
        /// <summary>
        /// Create a display record for a projection from a survey file.
        /// </summary>
        Record CreateProjection(SurveyFileDll.SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            // The cast result is used without a check, so the caller must only pass records that
            // really are projections.
            var projection = surveyFileRecord as Projection;
            
            // A survey file can hold several projection records; the one whose RecordId equals
            // CurrentProjection's is labelled Active and all others Inactive.
            var isCurrent = projection.RecordId == CurrentProjection.RecordId;
            // The summary, deleted flag and record ID set here describe the whole record; every
            // later call only appends fields to it.
            var record = new Record
            {
                Type = DisplayItemType.Projection,
                RecordID = surveyFileRecord.RecordId.ID,
                Text = Properties.Strings.Projection,
                Summary = isCurrent ? Properties.Strings.Active : Properties.Strings.Inactive,
                Deleted = surveyFileRecord.IsDeleted()
            };

            // Attached notes are added before the time field, so they appear first in the field
            // list.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);
            record.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);

            // An inactive projection gets a field referring to the active projection by its record
            // ID, so the user can reach the projection that is actually in force.
            if (!isCurrent)
            {
                record.AddRecordField(null, Properties.Strings.ActiveProjection, DisplayItemType.Projection, CurrentProjection.RecordId.ID);
            }

            // Mode becomes the label for the scale-factor mode, and showFactorInput records
            // whether that mode uses an entered factor.
            var mode = "";
            var showFactorInput = false;
            switch (projection.ProjectionScaleFactorMode)
            {
                // Only the combined-factor and grid-and-sea-level modes show a scale value below;
                // the automated mapping plane mode and any other mode show just the mode name.
                case Projection.ScaleFactorMode.CombinedFactor:
                    mode = Properties.Strings.CombinedFactor;
                    showFactorInput = true;
                    break;
                case Projection.ScaleFactorMode.GridAndSeaLevel:
                    mode = Properties.Strings.GridAndSeaLevel;
                    showFactorInput = true;
                    break;
                case Projection.ScaleFactorMode.AutoMapSeaLevel:
                    mode = Properties.Strings.AutomatedMappingPlane;
                    break;
                // Any mode not listed here, including unknown values, is shown as None, not left
                // blank.
                default:
                    mode = Properties.Strings.None;
                    break;
            }
            // Level 0 fields are section headers with no label; the level 1 fields that follow
            // belong to this header until the next level 0 field.
            record.AddOutlineDataField(0, null, Properties.Strings.ScaleFactor, DisplayItemType.HeaderSummary);
            record.AddOutlineDataField(1, Properties.Strings.Mode, mode, DisplayItemType.Text);
            // The value is printed with nine decimals, for example 0.9996 becomes "0.999600000".
            if(showFactorInput && projection.ScaleFactor != null)
            {
                record.AddOutlineDataField(1, Properties.Strings.Scale, string.Format("{0:F9}", projection.SurveyScaleFactor), DisplayItemType.Text);
            }
            // Reference latitude, longitude and height are shown here only for projections with a
            // mapping-plane flag set.
            if((projection.Flags & Projection.ProjectionFlags.AutomaticMappingPlane) != 0 ||
                (projection.Flags & (Projection.ProjectionFlags.AutomaticMappingPlane | Projection.ProjectionFlags.MappingPlaneGround)) != 0)
            {
                // When the projection has mapping-plane ground coordinates, these reference values
                // are shown only in the mapping-plane-ground subsection further down. That
                // subsection exists only for a nonzero zone type and a valid site, so otherwise
                // they do not appear at all.
                if (projection.HasMappingPlaneGroundCoordinates == false)
                {
                    // Latitude and longitude are added only as a pair, so a half-set reference
                    // point is hidden.
                    if (projection.GroundProjectionLatitude != null &&
                        projection.GroundProjectionLongitude != null)
                    {
                        record.AddOutlineDataField(1, Properties.Strings.ReferenceLatitude, projection.GroundProjectionLatitude.FormatLatitude(), DisplayItemType.Latitude);
                        record.AddOutlineDataField(1, Properties.Strings.ReferenceLongitude, projection.GroundProjectionLongitude.FormatLongitude(), DisplayItemType.Longitude);
                    }
                    if(projection.GroundProjectionHeight != null)
                    {
                        // The height is formatted with two null arguments and true, the same call
                        // used for the ground reference height later.
                        record.AddOutlineDataField(1, Properties.Strings.ReferenceHeight, projection.GroundProjectionHeight.FormatDistance(null, null, true), DisplayItemType.Distance);
                    }
                }
            }

            // The coordinate direction section is always present, even for projections without a
            // zone.
            record.AddOutlineDataField(0, null, Properties.Strings.CoordinateDirection, DisplayItemType.Direction);

            var azimuthFormat = "";
            // Azimuth directions other than North and South leave the value empty, but the field
            // is still added.
            switch (projection.AzimuthDirection)
            {
                case Projection.AzimuthFormats.North:
                    azimuthFormat = Properties.Strings.NorthAzimuth;
                    break;
                case Projection.AzimuthFormats.South:
                    azimuthFormat = Properties.Strings.SouthAzimuth;
                    break;
            }

            record.AddOutlineDataField(1, Properties.Strings.AzimuthFormat, azimuthFormat, DisplayItemType.Text);

            var gridType = "";
            // The grid type joins the two localized axis words with a space, for example North and
            // East give "North East". An orientation not listed leaves it empty.
            switch (projection.ProjectionGridOrientation)
            {
                case Projection.GridOrientation.NorthEast:
                    gridType = $"{Properties.Strings.North} {Properties.Strings.East}";
                    break;
                case Projection.GridOrientation.NorthWest:
                    gridType = $"{Properties.Strings.North} {Properties.Strings.West}";
                    break;
                case Projection.GridOrientation.SouthEast:
                    gridType = $"{Properties.Strings.South} {Properties.Strings.East}";
                    break;
                case Projection.GridOrientation.SouthWest:
                    gridType = $"{Properties.Strings.South} {Properties.Strings.West}";
                    break;
            }

            record.AddOutlineDataField(1, Properties.Strings.GridType, gridType, DisplayItemType.Text);

            // With a zone type of 0 the record ends here, holding only the header fields, notes,
            // the scale-factor section and the coordinate direction section.
            if (projection.ZoneType == 0)
            {
                return record;
            }

            // Optional projection
            record.AddOutlineDataField(0, null, Properties.Strings.Projection + " " + projection.RecordName, DisplayItemType.Projection);

            // Every site-dependent subsection, including the GNSS residuals, is skipped unless the
            // projection reports a valid site; the mapping plane, datum and ellipsoid sections
            // after this block are added either way.
            if (projection.HasValidSite)
            {
                if (projection.HasMappingPlaneGroundCoordinates)
                {
                    record.AddOutlineDataField(1, null, Properties.Strings.MappingPlaneGround, DisplayItemType.Text);
                    if (projection.GroundProjectionLatitude != null && projection.GroundProjectionLongitude != null)
                    {
                        record.AddOutlineDataField(2, Properties.Strings.ReferenceLatitude, projection.GroundProjectionLatitude.FormatLatitude(), DisplayItemType.Latitude);
                        record.AddOutlineDataField(2, Properties.Strings.ReferenceLongitude, projection.GroundProjectionLongitude.FormatLongitude(), DisplayItemType.Longitude);
                    }
                    if (projection.GroundProjectionHeight != null)
                    {
                        record.AddOutlineDataField(2, Properties.Strings.ReferenceHeight, projection.GroundProjectionHeight.FormatDistance(null, null, true), DisplayItemType.Distance);
                    }
                    // FormatLocation turns the east and north offsets into labelled entries, and
                    // the first two entries are used as two rows. The null third argument leaves
                    // out any elevation.
                    var groundCoordinates = new Location(projection.GroundFalseEastOffset, projection.GroundFalseNorthOffset, null).FormatLocation();
                    record.AddOutlineDataField(2, Labels.FalseOffsetLabel(groundCoordinates[0].Label), groundCoordinates[0].Value, DisplayItemType.Location);
                    record.AddOutlineDataField(2, Labels.FalseOffsetLabel(groundCoordinates[1].Label), groundCoordinates[1].Value, DisplayItemType.Location);
                    // The origin scale uses the same nine-decimal format as the other scale
                    // factors.
                    record.AddOutlineDataField(2, Properties.Strings.OriginScale, string.Format("{0:F9}", projection.GroundScale), DisplayItemType.Text);
                }
                // The horizontal calibration shows its origin and translation as two east/north
                // pairs, then the rotation with three decimals.
                if (projection.HasHorizontalCalibration)
                {
                    record.AddOutlineDataField(1, null, Properties.Strings.HorizontalCalibration, DisplayItemType.Calibration);
                    var horizontalCoordinates = new Location(projection.HorizontalOriginEast, projection.HorizontalOriginNorth, null).FormatLocation();
                    record.AddOutlineDataField(2, Labels.LocationLabel(horizontalCoordinates[0].Label), horizontalCoordinates[0].Value, DisplayItemType.Location);
                    record.AddOutlineDataField(2, Labels.LocationLabel(horizontalCoordinates[1].Label), horizontalCoordinates[1].Value, DisplayItemType.Location);

                    var translationCoordinates = new Location(projection.HorizontalTranslationEast, projection.HorizontalTranslationNorth, null).FormatLocation();
                    record.AddOutlineDataField(2, Labels.LocationLabel(translationCoordinates[0].Label), translationCoordinates[0].Value, DisplayItemType.Location);
                    record.AddOutlineDataField(2, Labels.LocationLabel(translationCoordinates[1].Label), translationCoordinates[1].Value, DisplayItemType.Location);
                    record.AddOutlineDataField(2, Properties.Strings.Rotation, projection.HorizontalRotation.FormatAngle(3), DisplayItemType.Angle);
                }
                if (projection.HasVerticalCalibration)
                {
                    record.AddOutlineDataField(1, null, Properties.Strings.VerticalCalibration, DisplayItemType.Guidance);
                    // This variable reuses the horizontal name but holds the vertical
                    // calibration's origin.
                    var horizontalCoordinates = new Location(projection.VerticalOriginEast, projection.VerticalOriginNorth, null).FormatLocation();
                    record.AddOutlineDataField(2, Labels.LocationLabel(horizontalCoordinates[0].Label), horizontalCoordinates[0].Value, DisplayItemType.Location);
                    record.AddOutlineDataField(2, Labels.LocationLabel(horizontalCoordinates[1].Label), horizontalCoordinates[1].Value, DisplayItemType.Location);

                    // The vertical constant and the two slopes, which are printed with nine
                    // decimals like the scale factors.
                    record.AddOutlineDataField(2, Properties.Strings.VerticalOffset, projection.VerticalConstant.FormatDistance(null, null, true), DisplayItemType.Distance);
                    record.AddOutlineDataField(2, Properties.Strings.SlopeNorth, string.Format("{0:F9}", projection.VerticalSlopeNorth), DisplayItemType.Text);
                    record.AddOutlineDataField(2, Properties.Strings.SlopeEast, string.Format("{0:F9}", projection.VerticalSlopeEast), DisplayItemType.Text);
                }

                // The key check comes before the indexer so that a projection with no linked
                // residual record adds no residual section and does not throw a missing-key
                // exception.
                if (ProjectionsToGnssCalibrationResiduals.ContainsKey(projection.RecordId))
                {
                    record.AddOutlineDataField(1, null, Properties.Strings.GNSSCalibResiduals, DisplayItemType.Warning);

                    // The residual record is loaded from the database by the stored ID, and each
                    // residual's two point IDs are loaded the same way to get display names.
                    var gnssCalibrationResiduals = GetRecordFromDatabase(surveyFile, ProjectionsToGnssCalibrationResiduals[projection.RecordId]) as GnssCalibrationResiduals;
                    foreach (var residual in gnssCalibrationResiduals.ResidualList)
                    {
                        var gridPoint = GetRecordFromDatabase(surveyFile, residual.GridPointID) as PointMetadata;
                        var gnssPoint = GetRecordFromDatabase(surveyFile, residual.GnssPointID) as PointMetadata;

                        // Each residual gets its own level 2 heading, with its points, usage and
                        // values nested one level deeper at level 3.
                        record.AddOutlineDataField(2, null, Properties.Strings.GNSSCalibResidual, DisplayItemType.Warning);
                        record.AddOutlineDataField(3, Properties.Strings.GridPoint, gridPoint.PointName, DisplayItemType.PointName);
                        record.AddOutlineDataField(3, Properties.Strings.GeodeticPoint, gnssPoint.PointName, DisplayItemType.PointName);
                        // The label defaults to NotUsed when neither flag is set. Testing both
                        // flags first matters, because the single-flag branches would otherwise
                        // match a point used for both and show only Horizontal.
                        var usedFor = Properties.Strings.NotUsed;
                        if (residual.Flags.HasFlag(GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags.UseHorizontal) && residual.Flags.HasFlag(GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags.UseVertical))
                        {
                            usedFor = $"{Properties.Strings.Horizontal} + {Properties.Strings.Vertical}";
                        }
                        else if (residual.Flags.HasFlag(GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags.UseHorizontal))
                        {
                            usedFor = Properties.Strings.Horizontal;
                        }
                        else if (residual.Flags.HasFlag(GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags.UseVertical))
                        {
                            usedFor = Properties.Strings.Vertical;
                        }
                        record.AddOutlineDataField(3, Properties.Strings.UsedFor, usedFor, DisplayItemType.Warning);
                        // Residual values are shown only for the components the point is used for.
                        // For example, a point used only vertically shows no north or east
                        // residuals even if they are stored.
                        if (residual.Flags.HasFlag(GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags.UseHorizontal))
                        {
                            // Both horizontal components must be present, since FormatLocation
                            // builds them as a pair.
                            if (residual.ResidualNorth != null && residual.ResidualEast != null)
                            {
                                var residualCoordinates = new Location(residual.ResidualEast, residual.ResidualNorth, null).FormatLocation();
                                record.AddOutlineDataField(3, $"{Properties.Strings.Residual} {Labels.LocationLabel(residualCoordinates[0].Label)}", residualCoordinates[0].Value, DisplayItemType.Warning);
                                record.AddOutlineDataField(3, $"{Properties.Strings.Residual} {Labels.LocationLabel(residualCoordinates[1].Label)}", residualCoordinates[1].Value, DisplayItemType.Warning);
                            }
                        }
                        if (residual.Flags.HasFlag(GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags.UseVertical))
                        {
                            if(residual.ResidualVertical != null)
                            {
                                // The vertical residual is formatted with three decimals, the same
                                // precision used for datum translations.
                                record.AddOutlineDataField(3, $"{Properties.Strings.Residual} {Properties.Strings.Vertical}", residual.ResidualVertical.FormatDistance(3), DisplayItemType.Warning);
                            }
                        }
                    }
                }
            }

            // The mapping plane section is added for every projection with a nonzero zone type,
            // whether or not the site is valid.
            record.AddOutlineDataField(1, null, Properties.Strings.MappingPlane, DisplayItemType.MapPlane);
            record.AddOutlineDataField(2, Properties.Strings.Name, projection.ZoneName, DisplayItemType.MapPlane);
            record.AddOutlineDataField(2, Properties.Strings.ZoneType, projection.CsdZoneType.Name(), DisplayItemType.MapPlane);
            if (projection.OriginLatitude != null)
            {
                record.AddOutlineDataField(2, Properties.Strings.OriginLatitude, projection.OriginLatitude.FormatLatitude(), DisplayItemType.Latitude);
            }
            if (projection.OriginLongitude != null)
            {
                record.AddOutlineDataField(2, Properties.Strings.OriginLongitude, projection.OriginLongitude.FormatLongitude(), DisplayItemType.Longitude);
            }
            if (projection.OriginNorth != null && projection.OriginEast != null)
            {
                var originCoordinates = new Location(projection.OriginEast, projection.OriginNorth, null).FormatLocation();
                record.AddOutlineDataField(2, Labels.LocationLabel(originCoordinates[0].Label), originCoordinates[0].Value, DisplayItemType.Location);
                record.AddOutlineDataField(2, Labels.LocationLabel(originCoordinates[1].Label), originCoordinates[1].Value, DisplayItemType.Location);
            }
            if (projection.ScaleFactor != null)
            {
                record.AddOutlineDataField(2, Properties.Strings.Scale, string.Format("{0:F9}", projection.ScaleFactor), DisplayItemType.Text);
            }
            // OrientationOne means different things by zone type: for the oblique Mercator, plane
            // and UK national grid zones it is shown as an angle, and for every other zone type as
            // a latitude.
            if (projection.OrientationOne != null)
            {
                switch(projection.CsdZoneType)
                {
                    case Projection.csdRecordTypes.csdObliqueMercatorAzimuthZone:
                    case Projection.csdRecordTypes.csdObliqueMercatorTwoPointsZone:
                    case Projection.csdRecordTypes.csdPlaneZone:
                    case Projection.csdRecordTypes.csdUnitedKingdomNationalGridZone:
                        record.AddOutlineDataField(2, Properties.Strings.Angle, projection.OrientationOne.FormatAngle(), DisplayItemType.Angle);
                        break;
                    default:
                        record.AddOutlineDataField(2, Properties.Strings.Latitude, projection.OrientationOne.FormatLatitude(), DisplayItemType.Latitude);
                        break;
                }
            }
            if (projection.OrientationTwo != null)
            {
                record.AddOutlineDataField(2, Properties.Strings.Latitude, projection.OrientationTwo.FormatLatitude(), DisplayItemType.Latitude);
            }
            // _wordInvalid marks a field the projection does not use, so that field is skipped. A
            // stored 0 means the origin is at the equator, and any other value means the centre of
            // the projection.
            if (projection.OriginCenter != Projection._wordInvalid)
            {
                var originCenter = projection.OriginCenter == 0 ? Properties.Strings.Equator : Properties.Strings.CenterOfProjection;
                record.AddOutlineDataField(2, Properties.Strings.OriginCenter, originCenter);
            }
            // For the azimuth origin, 0 means the azimuth is taken at the centre and any other
            // value at the equator.
            if (projection.AzimuthFormat != Projection._wordInvalid)
            {
                var azimuthOrigin = projection.AzimuthFormat == 0 ? Properties.Strings.AzimuthAtCenter : Properties.Strings.AzimuthAtEquator;
                record.AddOutlineDataField(2, Properties.Strings.OriginCenter, azimuthOrigin);
            }
            // A rectify value of 0 shows False and any other valid value shows True.
            if (projection.Rectify != Projection._wordInvalid)
            {
                var rectified = projection.Rectify == 0 ? Properties.Strings.False : Properties.Strings.True;
                record.AddOutlineDataField(2, Properties.Strings.Rectified, rectified);
            }
            // Only codes 0x02, 0x03 and 0x04 have names; any other valid code still adds the
            // field, with an empty value.
            if (projection.ProjectionArea != Projection._wordInvalid)
            {
                var projectionArea = "";
                switch (projection.ProjectionArea)
                {
                    case 0x02:
                        projectionArea = "System 34 Jutland";
                        break;
                    case 0x03:
                        projectionArea = "System 34 Zeeland";
                        break;
                    case 0x04:
                        projectionArea = "System 45 Bornholm";
                        break;
                    default:
                        break;
                }
                record.AddOutlineDataField(2, Properties.Strings.ProjectionArea, projectionArea);
            }
            // The zone type is compared as a raw integer here. One value shows two grid files,
            // north and east, and another shows only the first file; any other zone shows the
            // second file name only when it is non-empty.
            if ((int)projection.CsdZoneType == 0x80F)
            {
                record.AddOutlineDataField(2, Properties.Strings.GridFileNorth, projection.UkFileOne);
                record.AddOutlineDataField(2, Properties.Strings.GridFileEast, projection.UkFileTwo);
            }
            else if ((int)projection.CsdZoneType == 0x815)
            {
                record.AddOutlineDataField(2, Properties.Strings.GridFile, projection.UkFileOne);
            }
            else if (projection.UkFileTwo.Length > 0)
            {
                record.AddOutlineDataField(2, Properties.Strings.GridFile, projection.UkFileTwo);
            }

            // The datum section always has a name and a type, and its extra parameters depend on
            // the datum type.
            record.AddOutlineDataField(1, null, Properties.Strings.Datum, DisplayItemType.CoordinateSystemDefinition);
            record.AddOutlineDataField(2, Properties.Strings.Name, projection.DatumName, DisplayItemType.CoordinateSystemDefinition);
            record.AddOutlineDataField(2, Properties.Strings.Type, projection.CsdDatumType.Name(), DisplayItemType.CoordinateSystemDefinition);
            // Rotations appear only for a seven-parameter datum with all three axes set, each
            // shown with five decimals.
            if (projection.CsdDatumType == Projection.csdRecordTypes.csdSevenParameterDatum &&
                projection.RotateX != null && projection.RotateY != null && projection.RotateZ != null)
            {
                record.AddOutlineDataField(2, Properties.Strings.Rotation + " X", projection.RotateX.FormatAngle(5), DisplayItemType.Angle);
                record.AddOutlineDataField(2, Properties.Strings.Rotation + " Y", projection.RotateY.FormatAngle(5), DisplayItemType.Angle);
                record.AddOutlineDataField(2, Properties.Strings.Rotation + " Z", projection.RotateZ.FormatAngle(5), DisplayItemType.Angle);
            }

            // Translations appear for seven-parameter and Molodensky datums when all three axes
            // are set, each shown with three decimals.
            if ((projection.CsdDatumType == Projection.csdRecordTypes.csdSevenParameterDatum ||
                projection.CsdDatumType == Projection.csdRecordTypes.csdMolodenskyDatum) &&
                projection.TranslateX != null && projection.TranslateY != null && projection.TranslateZ != null)
            {
                record.AddOutlineDataField(2, Properties.Strings.Translation + " X", projection.TranslateX.FormatDistance(3), DisplayItemType.Location);
                record.AddOutlineDataField(2, Properties.Strings.Translation + " Y", projection.TranslateY.FormatDistance(3), DisplayItemType.Location);
                record.AddOutlineDataField(2, Properties.Strings.Translation + " Z", projection.TranslateZ.FormatDistance(3), DisplayItemType.Location);
            }
            if (projection.CsdDatumType == Projection.csdRecordTypes.csdSevenParameterDatum &&
                projection.ScalePPM != null)
            {
                // The stored scale is unity-based and is converted to parts per million with four
                // decimals, so 1.0000025 is shown as "2.5000".
                record.AddOutlineDataField(2, Properties.Strings.Scale + " " + Properties.Strings.PPM, string.Format("{0:F4}", ScalePpm(projection.ScalePPM.Value)), DisplayItemType.HeaderSummary);
            }

            record.AddOutlineDataField(1, null, Properties.Strings.Ellipsoid, DisplayItemType.Ellipsoid);
            record.AddOutlineDataField(2, Properties.Strings.Name, projection.EllipseName, DisplayItemType.Ellipsoid);
            record.AddOutlineDataField(2, Properties.Strings.SemiMajor, projection.EllipseA.FormatDistance(3), DisplayItemType.Ellipsoid);
            // Inverse flattening is printed with nine decimals, for example 298.257223563 stays
            // "298.257223563".
            record.AddOutlineDataField(2, Properties.Strings.InverseFlat, string.Format("{0:F9}", projection.Ellipse1F), DisplayItemType.Ellipsoid);

            // The geoid section is omitted entirely when no geoid name is stored or the name is
            // empty.
            if (projection.GeoidName != null && projection.GeoidName.Length > 0)
            {
                record.AddOutlineDataField(1, null, Properties.Strings.Geoid, DisplayItemType.Geoid);
                record.AddOutlineDataField(2, Properties.Strings.Name, projection.GeoidName, DisplayItemType.Geoid);
            }

            return record;
        }

        /// <summary>
        /// Convert a scale to ppm.
        /// </summary>
        double ScalePpm(double dScaleUnity)
        {
            // Returns the scale's difference from 1 in parts per million. Both non-zero branches
            // give dScaleUnity minus 1, so 1.000002 gives 2 and 0.999998 gives -2. A scale of
            // exactly 1, zero or any negative value gives 0.
            double d;
            if (dScaleUnity > 1.0)
            {
                d = (dScaleUnity - 1.0);
            }
            else if (dScaleUnity < 1.0 && dScaleUnity > 0.0)
            {
                d = ((1.0 - dScaleUnity) * -1.0);
            }
            else
            {
                d = 0.0;
            }
            // Multiplying by one million turns the unitless difference into ppm. For example, a
            // difference of 0.0000031 gives 3.1.
            d = d * 1000000;
            return d;
        }
    }
}
