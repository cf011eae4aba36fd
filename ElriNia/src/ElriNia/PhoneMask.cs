/*
 * Matches and formats phone numbers against a text mask. In the mask, '%' and 'n' stand for any
 * digit and other digits, '#' and '*' must match exactly. Punctuation is kept only for formatting,
 * and a trailing '?' allows longer numbers. The constructor reduces the mask to digits, the
 * sequence of positions compared. isMatch and formatNumber both strip the input to digits, '#' and
 * '*' before using it.
 */
using System;
using System.Text;

namespace ElriNia
{
   [Serializable]
   public class PhoneMask
   {
      internal string mask;
      internal char[] digits;
      internal char c;
      internal bool variableLength;

      public virtual bool VariableLength
      {
         get { return variableLength; }
      }

      /// <summary>
      /// Example: "(%%%) %%%-%%%%" becomes mask "(nnn) nnn-nnnn" with ten 'n' digits. With "9%?",
      /// digits becomes "9nn" and variableLength is true, so the '?' adds one more required
      /// position.
      /// </summary>
      public PhoneMask(string text)
      {
         mask = text.Replace('%', 'n');
         StringBuilder s = new StringBuilder();
         int i;
         for (i = 0; i < mask.Length; i++)
         {
            c = mask[i];
            if (Char.IsDigit(c) || c == '#' || c == '*' || c == 'n')
            {
               s.Append(c);
            }
         }

         if ((variableLength = mask.EndsWith("?")) == true)
         {
            s.Append('n');
         }

         digits = new char[s.Length];
         int d;
         for (i = 0, d = 0; i < s.Length; i++, d++)
         {
            digits[d] = s[i];
         }
      }

      /// <summary>
      /// Keeps only digits, '#' and '*', so letters and punctuation in the input are dropped before
      /// matching or formatting.
      /// </summary>
      internal virtual string filterNumber(string number)
      {
         StringBuilder s = new StringBuilder();
         char c;
         for (int i = 0; i < number.Length; i++)
         {
            c = number[i];
            if (Char.IsDigit(c) || c == '#' || c == '*')
            {
               s.Append(c);
            }
         }
         return s.ToString();
      }

      /// <summary>
      /// Counts compared positions, while length counts the whole mask including punctuation; for
      /// "(nnn) nnn-nnnn" that is 10 against 14.
      /// </summary>
      public virtual int digitCount()
      {
         return digits.Length;
      }

      public virtual int length()
      {
         return mask.Length;
      }

      public virtual bool isMatch(string number)
      {
         bool status = false;
         string s = filterNumber(number);
         // A fixed mask needs exactly as many filtered characters as positions. A variable one
         // accepts more, and the extra characters are not checked. With "9nn" variable, "912" and
         // "9123" match but "91" does not.
         if (s.Length == digits.Length || (variableLength == true && s.Length > digits.Length))
         {
            bool match = true;
            for (int i = 0; i < digits.Length; i++)
            {
               if (digits[i] == 'n')
                  continue;
               if (digits[i] != s[i])
               {
                  match = false;
                  break;
               }
            }
            status = match;
         }
         return status;
      }

      /// <summary>
      /// Walks the mask, filling each digit, 'n', '#', '*' or '?' position with the next input
      /// character, even where the mask holds a literal digit. Other mask characters are copied as
      /// they are. With "(nnn) nnn-nnnn", "555.123.4567" gives "(555) 123-4567", and "5551" stops
      /// early at "(555) 1".
      /// </summary>
      public virtual string formatNumber(string number)
      {
         StringBuilder s = new StringBuilder();
         string m = filterNumber(number);
         int i = 0;
         char c;
         for (int mi = 0; mi < mask.Length; mi++)
         {
            c = mask[mi];
            if (c == 'n' || Char.IsDigit(c) || c == '#' || c == '*' || c == '?')
            {
               if (i >= m.Length)
                  break;
               s.Append(m[i]);
               i++;
            }
            else
            {
               s.Append(c);
            }
         }

         // Characters beyond the mask's positions are appended unformatted, so nothing is lost.
         while (i < m.Length)
         {
            s.Append(m[i]);
            i++;
         }
         return s.ToString();
      }

      public override string ToString()
      {
         return mask;
      }
   }
}
