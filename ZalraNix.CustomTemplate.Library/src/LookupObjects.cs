/*
 * Defines the SystemMaster row, keyed by master name with both values required and at most 50
 * characters, and the one-column row its lookup shows.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalraNix.CustomTemplate.Library
{
    public class SystemMasterLookup
    {
        public string Name { get; set; }
    }
    
    public class SystemMaster
    {
        [Key]
        [MaxLength(50)]
        [Required]
        public string MasterName { get; set; }

        [MaxLength(50)]
        [Required]
        public string AppGuid { get; set; }
    }
}
