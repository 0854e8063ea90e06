using System;
 
namespace DaldaLia.M5.RcardService.Proxy.Annotations
{
  /// <summary>
  /// This attribute is intended to mark publicly available API
  /// which should not be removed and so is treated as used
  /// </summary>
  [MeansImplicitUse]
  public sealed class PublicAPIAttribute : Attribute
  {
    public PublicAPIAttribute()
    {
    }
 
    /// <summary>
    /// The comment is only stored; this attribute attaches no behaviour to its content.
    /// </summary>
    public PublicAPIAttribute([NotNull] string comment)
    {
      Comment = comment;
    }
 
    [NotNull] public string Comment { get; private set; }
  }
}
