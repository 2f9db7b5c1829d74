/*
 * Entity for the airports table, with nullable columns mapped to nullable properties.
 * RouteWaypoint and AirportWeather sit alongside it but are not entities: they carry no Table
 * attribute and have no DbSet in aviatorContext, so they only hold data in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("airports")]
    public class Airports
    {
        public long Id { get; set; }
        [Column("icao")]
        public string Icao { get; set; }
        [Column("elevation")]
        public long? Elevation { get; set; }
        [Column("name")]
        public string Name { get; set; }
        [Column("country")]
        public string Country { get; set; }
        /// <summary>
        /// Nullable: a row may lack coordinates, so null must be handled before these values are
        /// used as plain doubles, for example with GeoUtils.
        /// </summary>
        [Column("latitude")]
        public double? Latitude { get; set; }
        [Column("longitude")]
        public double? Longitude { get; set; }
        [Column("iata")]
        public string Iata { get; set; }
        [Column("transition_alt")]
        public string TransitionAlt { get; set; }
        [Column("airport_begin")]
        public long? AirportBegin { get; set; }
        [Column("airport_end")]
        public long? AirportEnd { get; set; }
        [Column("frequencies")]
        public string Frequencies { get; set; }
        [Column("boundaries")]
        public string Boundaries { get; set; }
        [Column("metadata")]
        public string Metadata { get; set; }
    }

    /// <summary>
    /// Lowercase property names, unlike the entities here; any serialised field names follow this
    /// spelling.
    /// </summary>
    public class RouteWaypoint
    {
        public int id { get; set; }
        public int type { get; set;}
        public string identifier { get; set;}
        public string via { get; set;}
        public double altitude {get; set;}
        public double latitude {get; set;}
        public double longitude {get; set;}
        public object metadata {get; set;}
        public double heading {get; set;}
        public double distance {get; set;}
        public double leg {get; set;}
        public string current {get; set;}
    }

    public class AirportWeather
    {
        public string METAR { get; set; }
        public string TAF { get; set; }
    }
}
