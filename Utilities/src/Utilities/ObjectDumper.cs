using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using log4net;

namespace ObjectDumperManager
{
  /// <summary>
  /// Writes the public properties of a settings object to the log at debug level.
  /// </summary>
  public static class ObjectDumper
  {
    private static readonly ILog logger = LogManager.GetLogger(typeof(ObjectDumper));

    /// <summary>
    /// One line per property, as name.Property = value; with recursive set, a property that holds
    /// another settings object is written the same way under name.Property.
    /// </summary>
    public static void DumpObject(object o, string name, bool recursive)
    {
      if (o == null)
      {
        logger.DebugFormat("{0} = null", name);
        return;
      }
      foreach (PropertyInfo p in o.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
      {
        object value = p.GetValue(o, null);
        if (recursive && value != null && p.PropertyType.IsClass && Type.GetTypeCode(p.PropertyType) == TypeCode.Object && !(value is IEnumerable))
        {
          DumpObject(value, name + "." + p.Name, true);
        }
        else
        {
          logger.DebugFormat("{0}.{1} = {2}", name, p.Name, value is IEnumerable && !(value is string) ? string.Join(", ", ((IEnumerable)value).Cast<object>()) : value);
        }
      }
    }
  }
}
