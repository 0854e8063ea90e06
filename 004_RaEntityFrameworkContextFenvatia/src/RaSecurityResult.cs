/*
 * Holds a single nullable byte flag; it does not derive from DbBase and carries no table mapping.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class RaSecurityResult
    {
        public byte? Flag { get; set; }

        public RaSecurityResult()
        {
        }
    }
}
