/*
 * Reports which members marked [NotNull] hold null on an object. AreThereNullFields walks from the
 * runtime type up through each base class to object, checking the fields and properties declared
 * at each level. It writes one line per null member and returns true when any line was written,
 * with those lines as the message. A null object returns true with a single fixed line.
 */
using System;
using System.Reflection;
using System.Text;

public static class ValidationUtils
{
    /// <summary>
    /// DeclaredOnly, together with the base-type loop, visits each member once, private inherited
    /// ones included. Without it, public and protected inherited members would be reported again at
    /// every level.
    /// </summary>
    private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static bool AreThereNullFields(object o, out string message)
    {
        if (ObjectUtil.IsNull(o))
        {
            message = "The object to validate is null\n";
            return true;
        }

        var missing = new StringBuilder();
        for (Type type = o.GetType(); type != null && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(FieldFlags))
            {
                if (field.IsDefined(typeof(NotNullAttribute), true) && ObjectUtil.IsNull(field.GetValue(o)))
                {
                    missing.Append("Field: ").Append(field.Name).Append(" (").Append(field.FieldType.Name).Append(") is null\n");
                }
            }

            foreach (PropertyInfo property in type.GetProperties(FieldFlags))
            {
                // Write-only and indexed properties are skipped, since GetValue cannot read them
                // without index arguments.
                if (property.IsDefined(typeof(NotNullAttribute), true) && property.CanRead && property.GetIndexParameters().Length == 0
                    && ObjectUtil.IsNull(property.GetValue(o)))
                {
                    missing.Append("Property: ").Append(property.Name).Append(" (").Append(property.PropertyType.Name).Append(") is null\n");
                }
            }
        }

        message = missing.ToString();
        return missing.Length > 0;
    }
}
