using System;
 
namespace DaldaLia.M5.RcardService.Proxy.Annotations
{
  /// <summary>
  /// When applied to a target attribute, specifies a requirement for any type marked
  /// with the target attribute to implement or inherit specific type or types.
  /// </summary>
  /// <example>
  /// <code>
  /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
  /// public class ComponentAttribute : Attribute
  /// {}
  /// 
  /// [Component] // ComponentAttribute requires implementing IComponent interface
  /// public class MyComponent : IComponent
  /// {}
  /// </code>
  /// </example>
  [BaseTypeRequired(typeof(Attribute))]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class BaseTypeRequiredAttribute : Attribute
  {
    /// <summary>
    /// The self-applied requirement on Attribute limits this to attribute classes; AllowMultiple
    /// lets one attribute demand several base types.
    /// </summary>
    public BaseTypeRequiredAttribute([NotNull] Type baseType)
    {
      BaseType = baseType;
    }
 
    [NotNull] public Type BaseType { get; private set; }
  }
}
