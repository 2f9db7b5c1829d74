/*
 * Entity for the datasettings table, holding grouped name/value pairs with their flags, keyed by
 * Id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Aviator.Models
{
    [Table("datasettings")]
    public class Datasettings
    {
        public long Id { get; set; }
        [Column("setting_group")]
        public string SettingGroup { get; set; }
        [Column("setting_name")]
        public string SettingName { get; set; }
        [Column("setting_value")]
        public string SettingValue { get; set; }
        /// <summary>
        /// Flags are nullable integers, not booleans, so a row can hold null, 0 or another number.
        /// </summary>
        [Column("setting_isvisible")]
        public long? SettingIsvisible { get; set; }
        [Column("setting_iseditable")]
        public long? SettingIseditable { get; set; }
        [Column("setting_issystem")]
        public long? SettingIssystem { get; set; }
    }
}
