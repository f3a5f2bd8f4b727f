using System;
using System.Linq;
using System.Reflection;

/// <summary>
/// An enum made of static readonly instances of a subclass; each instance is named after its field,
/// and a name converts back to its instance.
/// </summary>
public class TypeSafeEnum
{
    public string Name
    {
        get
        {
            FieldInfo field = Fields().FirstOrDefault(f => f.GetValue(null) == this);
            return field == null ? string.Empty : field.Name;
        }
    }

    public override string ToString()
    {
        return Name;
    }

    /// <summary>The instance whose field has this name, in any subclass; null if none.</summary>
    protected static TypeSafeEnum ImplicitOperator(string value)
    {
        FieldInfo field = Fields().FirstOrDefault(f => f.Name == value);
        return field == null ? null : (TypeSafeEnum)field.GetValue(null);
    }

    private static FieldInfo[] Fields()
    {
        return typeof(TypeSafeEnum).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(TypeSafeEnum)))
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(f => typeof(TypeSafeEnum).IsAssignableFrom(f.FieldType))
            .ToArray();
    }
}
