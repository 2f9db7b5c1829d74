/*
 * Entity for the aircraft table; each property binds to a lowercase column named in its [Column]
 * attribute, and Id binds by name as the key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("aircraft")]
    public class Aircraft
    {
        public long Id { get; set; }
        [Column("acf_file")]
        public string AcfFile { get; set; }
        [Column("name")]
        public string Name { get; set; }
        [Column("descrip")]
        public string Descrip { get; set; }
        [Column("version")]
        public long? Version { get; set; }
        [Column("icao")]
        public string Icao { get; set; }
        [Column("tailnum")]
        public string Tailnum { get; set; }
        /// <summary>
        /// GetAircraftImage serves a file only when the requested path equals this value exactly.
        /// </summary>
        [Column("thumbnail")]
        public string Thumbnail { get; set; }
        [Column("livery")]
        public long? Livery { get; set; }
        /// <summary>
        /// Nullable integer; the favourites endpoint matches only the value 1.
        /// </summary>
        [Column("favorite")]
        public long? Favorite { get; set; }
        [Column("class")]
        public string Class { get; set; }
        [Column("manufacturer")]
        public string Manufacturer { get; set; }
        [Column("creator")]
        public string Creator { get; set; }
        [Column("metadata")]
        public string Metadata { get; set; }
    }
}
