/*
 * Entity for the dataref table; with no [Column] attributes, every property binds to a column of
 * its own name, and Id is the key by convention.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("dataref")]
    public class Dataref
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Writable { get; set; }
        public string Units { get; set; }
        public string Description { get; set; }
    }
}
