/*
 * Wraps an int as a mail category with implicit conversions both ways, and builds a lookup from
 * field names to instances by reflection, which ErrorRepository uses to resolve the category
 * column of error lines.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Solratia.Common.Fehlercodes
{
  public class EmailCategory
  {
    public EmailCategory(int value)
    {
      Value = value;
    }

    public int Value { get; }

    public static readonly EmailCategory None = 0;

    public static implicit operator int(EmailCategory cType)
    {
      return cType.Value;
    }

    public static implicit operator EmailCategory(int value)
    {
      return new EmailCategory(value);
    }

    public static Dictionary<string, EmailCategory> GetValuesDictionary(Type type)
    {
      var fields = type.GetFields();
      var result = new Dictionary<string, EmailCategory>(fields.Length);
      for (var i = 0; i < fields.Length; i++)
      {
        var strKey = fields[i].Name;
        // GetValue(null) reads static fields, and keys are field names, so None is found under
        // "None", not "0".
        var resKey = (EmailCategory)fields[i].GetValue(null);
        result.Add(strKey, resKey);
      }
      return result;
    }
  }
}
