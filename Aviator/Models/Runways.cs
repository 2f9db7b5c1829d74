/*
 * Entity for the runways table: one row holds a runway with shared fields such as Width and
 * Surface, plus two blocks of per-end fields. Column names are camelCase or upper case, and the
 * [Column] attributes bind them to the Pascal-case properties.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("runways")]
    public class Runways
    {
        public long Id { get; set; }
        [Column("airport")]
        public string Airport { get; set; }
        [Column("width")]
        public double? Width { get; set; }
        [Column("surface")]
        public long? Surface { get; set; }
        [Column("shoulder")]
        public long? Shoulder { get; set; }
        [Column("smoothness")]
        public double? Smoothness { get; set; }
        [Column("centreLineLights")]
        public long? CentreLineLights { get; set; }
        [Column("edgeLighting")]
        public long? EdgeLighting { get; set; }
        [Column("autoSigns")]
        public long? AutoSigns { get; set; }
        /// <summary>
        /// The fields suffixed A describe one end; the block starting at RunwayB mirrors them for
        /// the other end.
        /// </summary>
        [Column("runwayA")]
        public string RunwayA { get; set; }
        [Column("latitudeA")]
        public double? LatitudeA { get; set; }
        [Column("longitudeA")]
        public double? LongitudeA { get; set; }
        [Column("displacedThresholdA")]
        public double? DisplacedThresholdA { get; set; }
        [Column("overrunA")]
        public double? OverrunA { get; set; }
        [Column("runwayMarkingsA")]
        public long? RunwayMarkingsA { get; set; }
        [Column("approachLightingA")]
        public long? ApproachLightingA { get; set; }
        /// <summary>
        /// The property's casing differs from the column TDZLightingA, and so do Reila and REILA;
        /// only the [Column] attribute links them, so it must stay if the property is renamed.
        /// </summary>
        [Column("TDZLightingA")]
        public long? TdzlightingA { get; set; }
        [Column("REILA")]
        public long? Reila { get; set; }
        [Column("runwayB")]
        public string RunwayB { get; set; }
        [Column("latitudeB")]
        public double? LatitudeB { get; set; }
        [Column("longitudeB")]
        public double? LongitudeB { get; set; }
        [Column("displacedThresholdB")]
        public double? DisplacedThresholdB { get; set; }
        [Column("overrunB")]
        public double? OverrunB { get; set; }
        [Column("runwayMarkingsB")]
        public long? RunwayMarkingsB { get; set; }
        [Column("approachLightingB")]
        public long? ApproachLightingB { get; set; }
        [Column("TDZLightingB")]
        public long? TdzlightingB { get; set; }
        [Column("REILB")]
        public long? Reilb { get; set; }
        /// <summary>
        /// TotalLength is a single nullable value for the whole row, not one per end.
        /// </summary>
        [Column("totalLength")]
        public double? TotalLength { get; set; }
    }
}
