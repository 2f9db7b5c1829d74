/*
 * Entity for the earth_nav table; every column except Id is nullable or a string, so a row may
 * leave any field empty. Id binds by name and is the key by convention.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("earth_nav")]
    public class EarthNav
    {
        public long Id { get; set; }
        /// <summary>
        /// The column name is camelCase, unlike the other lowercase columns in this class.
        /// </summary>
        [Column("rowCode")]
        public long? RowCode { get; set; }
        [Column("latitude")]
        public double? Latitude { get; set; }
        [Column("longitude")]
        public double? Longitude { get; set; }
        [Column("elevation")]
        public long? Elevation { get; set; }
        [Column("frequency")]
        public long? Frequency { get; set; }
        [Column("range")]
        public double? Range { get; set; }
        [Column("bearing")]
        public double? Bearing { get; set; }
        [Column("identifier")]
        public string Identifier { get; set; }
        [Column("airport")]
        public string Airport { get; set; }
        [Column("region")]
        public string Region { get; set; }
        [Column("runway")]
        public string Runway { get; set; }
        [Column("name")]
        public string Name { get; set; }
    }
}
