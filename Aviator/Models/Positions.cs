/*
 * Entity for the positions table, keyed by Id; the coordinates, elevation, psi and speed are
 * nullable doubles and may be absent on any row.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("positions")]
    public class Positions
    {
        public long Id { get; set; }
        [Column("name")]
        public string Name { get; set; }
        [Column("descrip")]
        public string Descrip { get; set; }
        /// <summary>
        /// Nullable doubles, so a position without coordinates reads back as null rather than 0.
        /// </summary>
        [Column("latitude")]
        public double? Latitude { get; set; }
        [Column("longitude")]
        public double? Longitude { get; set; }
        [Column("elevation")]
        public double? Elevation { get; set; }
        [Column("psi")]
        public double? Psi { get; set; }
        [Column("speed")]
        public double? Speed { get; set; }
        [Column("type_start")]
        public long? TypeStart { get; set; }
        [Column("image_url")]
        public string ImageUrl { get; set; }
        [Column("country")]
        public string Country { get; set; }
        [Column("city")]
        public string City { get; set; }
        [Column("airport")]
        public string Airport { get; set; }
        [Column("runway")]
        public string Runway { get; set; }
        [Column("metadata")]
        public string Metadata { get; set; }
    }
}
