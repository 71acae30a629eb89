/*
 * Turns the command-line arguments into a RuleAction with a fresh Guid, runs it and prints the
 * result. The exit code is 0 on success, 1 on failure and 2 when too few arguments are given.
 */
using System;
using System.Linq;
using Demo;

namespace Example
{
  /// <summary>
  /// Runs one rule action: Example ACTIONTYPE ACTIONTYPEDETAIL [ACTIONLINE] [{WILDCARD}=VALUE ...]
  /// </summary>
  class Program
  {
    static int Main(string[] args)
    {
      if (args.Length < 2)
      {
        Console.Error.WriteLine("usage: Example.exe ACTIONTYPE ACTIONTYPEDETAIL [ACTIONLINE] [{WILDCARD}=VALUE ...]");
        return 2;
      }
      log4net.Config.XmlConfigurator.Configure();
      // The argument {RIC}=12=3 gives key {RIC} with value 12=3, and an argument without = gets an
      // empty value. A repeated key or a non-numeric type makes parsing throw.
      RuleAction action = new RuleAction(Guid.NewGuid())
      {
        ActionType = int.Parse(args[0]),
        ActionTypeDetail = int.Parse(args[1]),
        ActionLine = args.Length > 2 ? args[2] : "",
        WildCardDict = args.Skip(3).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "")
      };
      string returncode;
      bool result = action.perform(out returncode);
      Console.WriteLine("result: {0}, returncode: {1}", result, returncode);
      return result ? 0 : 1;
    }
  }
}
