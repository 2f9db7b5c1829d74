/*
 * Entity for the fpl table, keyed by Id, with text route fields and nullable numeric fields.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("fpl")]
    public class Fpl
    {
        public long Id { get; set; }
        [Column("filename")]
        public string Filename { get; set; }
        /// <summary>
        /// The mapped column name ends with a space, as does destination below, so the table's
        /// columns must carry that exact name.
        /// </summary>
        [Column("departure ")]
        public string Departure { get; set; }
        [Column("destination ")]
        public string Destination { get; set; }
        [Column("description")]
        public string Description { get; set; }
        [Column("notes")]
        public long? Notes { get; set; }
        [Column("version")]
        public long? Version { get; set; }
        [Column("position")]
        public long? Position { get; set; }
        [Column("location")]
        public long? Location { get; set; }
    }
}
