/*
 * Matches dialed strings against a rule that is either exact or ends in wildcard characters. The
 * constructor lowercases the rule and strips trailing 'x' and '*' to get the fixed prefix. isMatch
 * then requires the same length as the full rule and that prefix.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class DialRule
   {
      internal string rule;
      internal bool isWildCard;
      internal string pattern;

      public virtual string Rule
      {
         get { return rule; }
      }

      public DialRule()
      {
         rule = string.Empty;
      }

      /// <summary>
      /// Expects a non-empty string, since the last character is read. Example: "55XX" becomes
      /// "55xx", is a wildcard, and gets pattern "55".
      /// </summary>
      public DialRule(string inRule)
      {
         rule = inRule.ToLower();
         if (rule[rule.Length - 1] == 'x' || rule[rule.Length - 1] == '*')
         {
            isWildCard = true;
            int len = rule.Length - 1;
            while (rule[len] == 'x' || rule[len] == '*')
            {
               len--;
               // An all-wildcard rule such as "x*" runs len to -1, giving an empty pattern, so any
               // string of the rule's length matches.
               if (len < 0)
                  break;
            }
            pattern = rule.Substring(0, len + 1);
         }
         else
         {
            pattern = rule;
         }
         TorvoTix.UdpEvent.LogUtil.Log("DialRule " + this.ToString());
      }

      public virtual bool isMatch(string test)
      {
         bool found = false;
         if (isWildCard)
         {
            // Each trailing wildcard stands for exactly one character. With rule "55xx", "5512"
            // matches but "551" and "55123" do not.
            if (test.Length == rule.Length)
            {
               found = test.StartsWith(pattern);
            }
         }
         else
         {
            // The test string is not lowercased, so comparison is case-sensitive against the
            // lowercased rule.
            found = rule.Equals(test);
         }
         return found;
      }

      public override string ToString()
      {
         string s = String.Format("Rule = {0}", rule);
         if (isWildCard)
         {
            s = String.Format("{0} Pattern {1}", s, pattern);
         }
         return s;
      }
   }
}
