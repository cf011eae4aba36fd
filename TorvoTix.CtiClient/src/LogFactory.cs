/*
 * Maps a log-provider type name to an ElriNia.LogProvider. Only the "xml" type, matched
 * case-insensitively, yields a provider.
 */
using System;
using ElriNia;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
   public class LogFactory
   {
      public const string XML = "xml";
      public const string JDBC = "jdbc";

      public static ElriNia.LogProvider DefaultProvider
      {
         get
         {
            // Builds a new LogProviderXml on every get, so callers never share one instance.
            return new ElriNia.LogProviderXml();
         }
      }//DefaultProvider

      public static ElriNia.LogProvider getProvider(string clsName)
      {
         return null;
      }//getProvider

      public static ElriNia.LogProvider getProviderByType(string type)
      {
         // Both sides are upper-cased, so "XML" and "Xml" match. Any other type gets null, and a
         // null type throws.
         if (XML.ToUpper().Equals(type.ToUpper())) 
            return DefaultProvider;
         else
         {
            return null;
         }
      }//getProviderByType
      
   }
}
