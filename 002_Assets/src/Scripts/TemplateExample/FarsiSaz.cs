/*
 * Turns Persian text into joined presentation-form glyphs and, on the main path, into reversed
 * character order. MakeMePersianMatn splits text into lines wrapped to a length. MakeMePersian
 * pads punctuation, shapes each space-separated token and passes the result to reverseText, which
 * flips the whole string, flips Latin words and numbers back and swaps bracket pairs.
 * ConvertTOAval, ConvertTOVasat and ConvertTOEnd choose a glyph from the character's place in its
 * token and the static IsChasban flag, which each call reads and updates for the next one.
 * Characters must therefore be fed in string order. Helpers swap digit sets and abbreviate
 * integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public static class FarsiSaz
{
    /// <summary>
    /// Records whether the last shaped character joins the one after it: true after a letter given
    /// an initial or medial form, false after a final or unjoined one. It is static and no public
    /// method resets it, so the value left by one call reaches the next. The first character of a
    /// token usually overwrites it, but a one-character token goes straight to ConvertTOEnd and
    /// reads the value left over.
    /// </summary>
    static bool IsChasban = false;

    /// <summary>
    /// Returns each input line broken into groups of words shorter than count characters, counting
    /// one space per word, with each group shaped by MakeMePersian and followed by a newline. A
    /// single word longer than the limit still gets its own group, because a new group is started
    /// only when the current one is non-empty.
    /// </summary>
    public static string MakeMePersianMatn(string Matn, int count)
    {
        string res = "";

        // The text makes a round trip through persistentDataPath/temp/1.txt; writing it and
        // reading it back with ReadAllLines splits it into lines, whether they end in \n or \r\n.
        // The directory is created first because WriteAllText does not create missing folders, and
        // the file is overwritten on each call.
        string path = Application.persistentDataPath + "/temp";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        path = path + "/1.txt";
        File.WriteAllText(path, Matn);
        string[] txtLinee = File.ReadAllLines(path);

        foreach (var item in txtLinee)
        {
            string[] words = item.Split(' ');
            List<string> groupSentence = new List<string>();

            // lenghtperLines counts the characters in setense: each word plus its trailing space.
            int lenghtperLines = 0;
            string setense = "";
            for (int i = 0; i < words.Length; i++)
            {
                // A word starts a new group when adding it with its space would reach count. With
                // count 10 and the words "ab", "cdef", "gh": "ab " brings the length to 3 and
                // "cdef " to 8, and "gh" would give 11, so "ab cdef " is closed and "gh " starts
                // the next group. The setense check stops an empty group from being emitted before
                // an overlong first word.
                if (lenghtperLines + words[i].Length + 1 >= count && setense != "")
                {
                    groupSentence.Add(setense);
                    setense = words[i] + " ";
                    lenghtperLines = words[i].Length + 1;
                }
                else
                {
                    setense = setense + words[i] + " ";
                    lenghtperLines = lenghtperLines + words[i].Length + 1;
                }

            }
            // The last group is always added, so an empty line still yields a group of spaces and
            // a newline in the result.
            groupSentence.Add(setense);

            // Every group gets a newline, the last one included, so the returned text ends with a
            // newline.
            for (int i = 0; i < groupSentence.Count; i++)
            {
                res += MakeMePersian(groupSentence[i]) + "\n";
            }
        }

        return res;
    }

    /// <summary>
    /// Shapes one piece of text and returns it reversed through reverseText. The order of steps is
    /// fixed: punctuation is padded so it splits into its own tokens, then each token is shaped
    /// from its first character to its last so IsChasban passes from letter to letter, then the
    /// joined string is reversed once. Every token, empty ones included, is followed by a space, so
    /// runs of spaces are kept.
    /// </summary>
    public static string MakeMePersian(string Matn)
    {
        string result = "";

        string newMatn = "";
        for (int i = 0; i < Matn.Length; i++)
        {
            char sd = Matn[i];
            // Each listed mark is surrounded by spaces so Split makes it a token of its own, which
            // keeps it from being shaped with a neighbouring letter and lets reverseText recognise
            // a lone bracket. For "(سلام)" the tokens become "", "(", "سلام", ")" and "".
            if (sd == '(' || sd == ')' || sd == '،' || sd == '.' || sd == '?' || sd == ':' || sd == '«' || sd == '»' || sd == '\"')
            {
                newMatn = newMatn + " " + Matn[i] + " ";
            }
            else
            {
                newMatn = newMatn + Matn[i];
            }
        }
        Matn = newMatn;

        // Splitting on single spaces keeps empty strings between adjacent spaces; they produce no
        // glyphs but still add a space, so the original spacing is kept.
        string[] Sentences = Matn.Split(' ');



        for (int i = 0; i < Sentences.Length; i++)
        {
            string result2 = "";
            string Fatha = "";

            string Sen = Sentences[i];
            // In a token longer than two characters, a last character that passes CheckFatha
            // (anything but a listed Persian letter or an ASCII letter or digit) is removed before
            // shaping and appended again after it, so the letter before it is shaped as the
            // token's last letter. In a token ending in "!", the letter in front of the "!" gets
            // its final form.
            if (Sen.Length > 2 && CheckFatha(Sen[Sen.Length - 1]) == true)
            {
                Fatha = Sen[Sen.Length - 1].ToString();
                Sentences[i] = Sen.Remove(Sen.Length - 1);
            }

            for (int j = 0; j < Sentences[i].Length; j++)
            {
                char s = Sentences[i][j];

                // Position decides the converter: a one-character token uses ConvertTOEnd, the
                // first character ConvertTOAval, inner characters ConvertTOVasat and the last
                // ConvertTOEnd. For "سلام", س gets its initial form and sets IsChasban and ل its
                // medial form. ا, joined to ل, is handed to ConvertTOEnd, takes its final form and
                // clears the flag. م, last and now unjoined, comes out as plain م.
                if (Sentences[i].Length == 1)
                {
                    string res = ConvertTOEnd(s);
                    result2 = result2 + res;
                }
                else if (j == 0)
                {
                    string res = ConvertTOAval(s);
                    result2 = result2 + res;
                }
                else if (j > 0 && j < Sentences[i].Length - 1)
                {
                    string res = ConvertTOVasat(s);
                    result2 = result2 + res;
                }
                else
                {
                    string res = ConvertTOEnd(s);
                    result2 = result2 + res;
                }

            }

            result = result + result2 + Fatha + " ";
        }

        // result ends with a space here, which the reversal turns into a leading space and an
        // empty first token.
        result = reverseText(result);


        return result;
    }

    /// <summary>
    /// Shapes like MakeMePersian but keeps characters in logical order: there is no reversal and no
    /// setting aside of a trailing mark, so that mark is shaped as the token's last character and
    /// the letter before it is treated as an inner one. Every token is still followed by a space.
    /// </summary>
    public static string MakeMePersianNoRev(string Matn)
    {
        string result = "";

        string newMatn = "";
        for (int i = 0; i < Matn.Length; i++)
        {
            char sd = Matn[i];
            if (sd == '(' || sd == ')' || sd == '،' || sd == '.' || sd == '?' || sd == ':' || sd == '«' || sd == '»' || sd == '\"')
            {
                newMatn = newMatn + " " + Matn[i] + " ";
            }
            else
            {
                newMatn = newMatn + Matn[i];
            }
        }
        Matn = newMatn;

        string[] Sentences = Matn.Split(' ');



        // Same position rules as MakeMePersian; IsChasban runs on from token to token because
        // nothing resets it between them.
        for (int i = 0; i < Sentences.Length; i++)
        {
            for (int j = 0; j < Sentences[i].Length; j++)
            {
                char s = Sentences[i][j];

                if (Sentences[i].Length == 1)
                {
                    string res = ConvertTOEnd(s);
                    result = result + res;
                }
                else if (j == 0)
                {
                    string res = ConvertTOAval(s);
                    result = result + res;
                }
                else if (j > 0 && j < Sentences[i].Length - 1)
                {
                    string res = ConvertTOVasat(s);
                    result = result + res;
                }
                else
                {
                    string res = ConvertTOEnd(s);
                    result = result + res;
                }

            }

            result = result + " ";
        }

        return result;
    }

    /// <summary>
    /// Gives the form a character takes when it begins a joined run. Each listed letter maps to its
    /// initial presentation form and sets IsChasban; ک and ك map to the same glyph, as do ی and ي.
    /// Any other character, including ا, ر, ز, ژ, ذ, د and و, which have no entry here, is returned
    /// unchanged.
    /// </summary>
    static string ConvertTOAval(char s)
    {
        string result = "";

        if (s == 'ب')
        {
            result = "ﺑ";
            IsChasban = true;
        }
        else if (s == 'ج')
        {
            result = "ﺟ";
            IsChasban = true;
        }
        else if (s == 'ث')
        {
            result = "ﺛ";
            IsChasban = true;
        }
        else if (s == 'پ')
        {
            result = "ﭘ";
            IsChasban = true;
        }
        else if (s == 'ت')
        {
            result = "ﺗ";
            IsChasban = true;
        }
        else if (s == 'خ')
        {
            result = "ﺧ";
            IsChasban = true;
        }
        else if (s == 'ح')
        {
            result = "ﺣ";
            IsChasban = true;
        }
        else if (s == 'چ')
        {
            result = "ﭼ";
            IsChasban = true;
        }
        else if (s == 'ض')
        {
            result = "ﺿ";
            IsChasban = true;
        }
        else if (s == 'ص')
        {
            result = "ﺻ";
            IsChasban = true;
        }
        else if (s == 'ش')
        {
            result = "ﺷ";
            IsChasban = true;
        }
        else if (s == 'س')
        {
            result = "ﺳ";
            IsChasban = true;
        }
        else if (s == 'غ')
        {
            result = "ﻏ";
            IsChasban = true;
        }
        else if (s == 'ع')
        {
            result = "ﻋ";
            IsChasban = true;
        }
        else if (s == 'ظ')
        {
            result = "ﻇ";
            IsChasban = true;
        }
        else if (s == 'ط')
        {
            result = "ﻃ";
            IsChasban = true;
        }
        else if (s == 'ل')
        {
            result = "ﻟ";
            IsChasban = true;
        }
        else if (s == 'ک')
        {
            result = "ﻛ";
            IsChasban = true;
        }
        else if (s == 'ك')
        {
            result = "ﻛ";
            IsChasban = true;
        }
        else if (s == 'گ')
        {
            result = "ﮔ";
            IsChasban = true;
        }
        else if (s == 'ق')
        {
            result = "ﻗ";
            IsChasban = true;
        }
        else if (s == 'ف')
        {
            result = "ﻓ";
            IsChasban = true;
        }
        else if (s == 'ه')
        {
            result = "ﻫ";
            IsChasban = true;
        }
        else if (s == 'ن')
        {
            result = "ﻧ";
            IsChasban = true;
        }
        else if (s == 'ی')
        {
            result = "ﻳ";
            IsChasban = true;
        }
        else if (s == 'ي')
        {
            result = "ﻳ";
            IsChasban = true;
        }
        else if (s == 'م')
        {
            result = "ﻣ";
            IsChasban = true;
        }
        else if (s == 'ئ')
        {
            result = "ﺋ";
            IsChasban = true;
        }
        else
        {
            // An unlisted character is returned as it is. It clears IsChasban unless CheckFatha
            // accepts it, so a mark that is neither a listed letter nor an ASCII letter or digit
            // leaves the flag as it was, and the letter after it can still join across it.
            result = s.ToString();

            if (CheckFatha(s) == false)
                IsChasban = false;
        }

        return result;
    }
    /// <summary>
    /// Gives the form of a character inside a token, depending on whether the previous character
    /// left IsChasban set. When it is set, a joining letter takes its medial form and keeps the
    /// flag. When it is not, the letter starts a new run and is handed to ConvertTOAval for its
    /// initial form. Letters that never join forward take a final or plain form and clear the flag,
    /// so the next letter starts fresh.
    /// </summary>
    static string ConvertTOVasat(char s)
    {
        string result = "";

        // ا never joins the next letter: after a joining letter it is handed to ConvertTOEnd for
        // its final form, otherwise it gets its stand-alone form, and both paths leave IsChasban
        // false.
        if (s == 'ا')
        {
            if (IsChasban == false)
            {
                result = "ﺍ";
                IsChasban = false;
            }
            else
                result = ConvertTOEnd(s);
        }
        else if (s == 'ب')
        {
            if (IsChasban == true)
            {
                result = "ﺒ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'پ')
        {
            if (IsChasban == true)
            {
                result = "ﭙ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ج')
        {
            if (IsChasban == true)
            {
                result = "ﺠ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'چ')
        {
            if (IsChasban == true)
            {
                result = "ﭽ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ث')
        {
            if (IsChasban == true)
            {
                result = "ﺜ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ت')
        {
            if (IsChasban == true)
            {
                result = "ﺘ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }

        else if (s == 'ز')
        {
            // ز, ر, ژ, ذ and د take a final form when joined to the previous letter and their
            // plain letter when not, and they always clear the flag, since none of them connects
            // to the letter after it.
            if (IsChasban == true)
                result = "ﺰ";
            else
                result = "ز";

            IsChasban = false;
        }
        else if (s == 'ر')
        {
            if (IsChasban == true)
                result = "ﺮ";
            else
                result = "ر";

            IsChasban = false;
        }
        else if (s == 'ژ')
        {
            if (IsChasban == true)
                result = "ﮋ";
            else
                result = "ژ";

            IsChasban = false;
        }
        else if (s == 'ذ')
        {
            if (IsChasban == true)
                result = "ﺬ";
            else
                result = "ذ";

            IsChasban = false;
        }
        else if (s == 'د')
        {
            if (IsChasban == true)
                result = "ﺪ";
            else
                result = "د";

            IsChasban = false;
        }
        else if (s == 'گ')
        {
            // گ is handled here instead of through ConvertTOAval: medial form when joined, initial
            // form when not, and in both cases IsChasban is set.
            if (IsChasban == true)
                result = "ﮕ";
            else
                result = "ﮔ";

            IsChasban = true;
        }
        else if (s == 'خ')
        {
            if (IsChasban == true)
            {
                result = "ﺨ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ح')
        {
            if (IsChasban == true)
            {
                result = "ﺤ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ض')
        {
            if (IsChasban == true)
            {
                result = "ﻀ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ص')
        {
            if (IsChasban == true)
            {
                result = "ﺼ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ش')
        {
            if (IsChasban == true)
            {
                result = "ﺸ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'س')
        {
            if (IsChasban == true)
            {
                result = "ﺴ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'غ')
        {
            if (IsChasban == true)
            {
                result = "ﻐ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ع')
        {
            if (IsChasban == true)
            {
                result = "ﻌ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ظ')
        {
            if (IsChasban == true)
            {
                result = "ﻈ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ط')
        {
            if (IsChasban == true)
            {
                result = "ﻄ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ل')
        {
            if (IsChasban == true)
            {
                result = "ﻠ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ک')
        {
            if (IsChasban == true)
            {
                result = "ﻜ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ك')
        {
            if (IsChasban == true)
            {
                result = "ﻜ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ق')
        {
            if (IsChasban == true)
            {
                result = "ﻘ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ف')
        {
            if (IsChasban == true)
            {
                result = "ﻔ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ی')
        {
            if (IsChasban == true)
            {
                result = "ﻴ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ي')
        {
            if (IsChasban == true)
            {
                result = "ﻴ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'و')
        {
            // و takes its final form after a joining letter and clears the flag. Without one it
            // goes through ConvertTOAval, which has no entry for it, so it comes back unchanged
            // and the flag is cleared there.
            if (IsChasban == true)
            {
                result = "ﻮ";
                IsChasban = false;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ه')
        {
            if (IsChasban == true)
            {
                result = "ﻬ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ن')
        {
            if (IsChasban == true)
            {
                result = "ﻨ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'م')
        {
            if (IsChasban == true)
            {
                result = "ﻤ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else if (s == 'ئ')
        {
            if (IsChasban == true)
            {
                result = "ﺌ";
                IsChasban = true;
            }
            else
                result = ConvertTOAval(s);
        }
        else
        {
            // Unlisted characters behave as in ConvertTOAval: they come back unchanged, with
            // IsChasban cleared unless CheckFatha accepts the character.
            result = s.ToString();

            if (CheckFatha(s) == false)
                IsChasban = false;
        }

        return result;
    }
    /// <summary>
    /// Gives the form of a token's last character, or of a one-character token. Each listed letter
    /// takes its final form if IsChasban is set and its plain letter otherwise, and always clears
    /// the flag, since the token ends here.
    /// </summary>
    static string ConvertTOEnd(char s)
    {
        string result = "";

        if (s == 'ا')
        {
            if (IsChasban == true)
                result = "ﺎ";
            else
                result = "ا";

            IsChasban = false;
        }
        else if (s == 'ب')
        {
            if (IsChasban == true)
                result = "ﺐ";
            else
                result = "ب";

            IsChasban = false;
        }
        else if (s == 'ج')
        {
            if (IsChasban == true)
                result = "ﺞ";
            else
                result = "ج";

            IsChasban = false;
        }
        else if (s == 'چ')
        {
            if (IsChasban == true)
                result = "ﭻ";
            else
                result = "چ";

            IsChasban = false;
        }
        else if (s == 'ث')
        {
            if (IsChasban == true)
                result = "ﺚ";
            else
                result = "ث";

            IsChasban = false;
        }
        else if (s == 'ت')
        {
            if (IsChasban == true)
                result = "ﺖ";
            else
                result = "ت";

            IsChasban = false;
        }
        else if (s == 'پ')
        {
            if (IsChasban == true)
                result = "ﭗ";
            else
                result = "پ";

            IsChasban = false;
        }
        else if (s == 'ز')
        {
            if (IsChasban == true)
                result = "ﺰ";
            else
                result = "ز";

            IsChasban = false;
        }
        else if (s == 'ر')
        {
            if (IsChasban == true)
                result = "ﺮ";
            else
                result = "ر";

            IsChasban = false;
        }
        else if (s == 'ژ')
        {
            if (IsChasban == true)
                result = "ﮋ";
            else
                result = "ژ";

            IsChasban = false;
        }
        else if (s == 'ذ')
        {
            if (IsChasban == true)
                result = "ﺬ";
            else
                result = "ذ";

            IsChasban = false;
        }
        else if (s == 'د')
        {
            if (IsChasban == true)
                result = "ﺪ";
            else
                result = "د";

            IsChasban = false;
        }
        else if (s == 'خ')
        {
            if (IsChasban == true)
                result = "ﺦ";
            else
                result = "خ";

            IsChasban = false;
        }
        else if (s == 'گ')
        {
            if (IsChasban == true)
                result = "ﮓ";
            else
                result = "گ";

            IsChasban = false;
        }
        else if (s == 'ح')
        {
            if (IsChasban == true)
                result = "ﺢ";
            else
                result = "ح";

            IsChasban = false;
        }
        else if (s == 'ض')
        {
            if (IsChasban == true)
                result = "ﺾ";
            else
                result = "ض";

            IsChasban = false;
        }
        else if (s == 'ص')
        {
            if (IsChasban == true)
                result = "ﺺ";
            else
                result = "ص";

            IsChasban = false;
        }
        else if (s == 'ش')
        {
            if (IsChasban == true)
                result = "ﺶ";
            else
                result = "ش";

            IsChasban = false;
        }
        else if (s == 'س')
        {
            if (IsChasban == true)
                result = "ﺲ";
            else
                result = "س";

            IsChasban = false;
        }
        else if (s == 'غ')
        {
            if (IsChasban == true)
                result = "ﻎ";
            else
                result = "غ";

            IsChasban = false;
        }
        else if (s == 'ع')
        {
            if (IsChasban == true)
                result = "ﻊ";
            else
                result = "ع";

            IsChasban = false;
        }
        else if (s == 'ظ')
        {
            if (IsChasban == true)
                result = "ﻆ";
            else
                result = "ظ";

            IsChasban = false;
        }
        else if (s == 'ط')
        {
            if (IsChasban == true)
                result = "ﻂ";
            else
                result = "ط";

            IsChasban = false;
        }
        else if (s == 'ل')
        {
            if (IsChasban == true)
                result = "ﻞ";
            else
                result = "ل";

            IsChasban = false;
        }
        else if (s == 'ک')
        {
            if (IsChasban == true)
                result = "ﻚ";
            else
                result = "ک";

            IsChasban = false;
        }
        else if (s == 'ك')
        {
            // ك comes back as ک when not joined, and ي below likewise as ی, so unjoined output
            // uses one code point for each of these pairs.
            if (IsChasban == true)
                result = "ﻚ";
            else
                result = "ک";

            IsChasban = false;
        }
        else if (s == 'ق')
        {
            if (IsChasban == true)
                result = "ﻖ";
            else
                result = "ق";

            IsChasban = false;
        }
        else if (s == 'ف')
        {
            if (IsChasban == true)
                result = "ﻒ";
            else
                result = "ف";

            IsChasban = false;
        }
        else if (s == 'ی')
        {
            if (IsChasban == true)
                result = "ﻰ";
            else
                result = "ی";

            IsChasban = false;
        }
        else if (s == 'ي')
        {
            if (IsChasban == true)
                result = "ﻰ";
            else
                result = "ی";

            IsChasban = false;
        }
        else if (s == 'و')
        {
            if (IsChasban == true)
                result = "ﻮ";
            else
                result = "و";

            IsChasban = false;
        }
        else if (s == 'ه')
        {
            if (IsChasban == true)
                result = "ﻪ";
            else
                result = "ه";

            IsChasban = false;
        }
        else if (s == 'ن')
        {
            if (IsChasban == true)
                result = "ﻦ";
            else
                result = "ن";

            IsChasban = false;
        }
        else if (s == 'م')
        {
            if (IsChasban == true)
                result = "ﻢ";
            else
                result = "م";

            IsChasban = false;
        }
        else if (s == 'ئ')
        {
            // ئ is the one listed letter whose unjoined result is a presentation-form glyph rather
            // than the plain letter.
            if (IsChasban == true)
                result = "ﺊ";
            else
                result = "ﺉ";

            IsChasban = false;
        }
        else
        {
            // Other characters pass through unchanged; as in the other converters, only those
            // CheckFatha accepts leave IsChasban as it was.
            if (CheckFatha(s) == false)
                IsChasban = false;
            result = s.ToString();
        }



        return result;
    }

    /// <summary>
    /// Reverses the shaped text character by character, flips back any token that is an integer or
    /// contains an ASCII letter or digit, and mirrors lone brackets. For the input "ab " the
    /// flipped string is " ba" and its tokens are "" and "ba". "ba" contains a letter and is
    /// flipped back, so the result is " ab ", with every token followed by a space.
    /// </summary>
    public static string reverseText(string Matn)
    {
        // Persian digits are made ASCII first so the number tests below see them; as a result,
        // Persian digits in the input come back as ASCII digits.
        Matn = ChangeNOFaToNoEng(Matn);

        string FinalResult = "";
        string result = "";
        for (int i = Matn.Length - 1; i >= 0; i--)
        {
            result = result + Matn[i];
        }

        string[] Sentence = result.Split(' ');



        int newint = 0;
        for (int i = 0; i < Sentence.Length; i++)
        {

            // A whole-integer token is flipped back so its digits read in their original order. A
            // token such as "-5", reversed to "5-", fails the parse but is caught by the digit
            // test below and flipped back as well.
            if (int.TryParse(Sentence[i].ToLower(), out newint) == true)
            {
                string newRes = "";
                for (int k = Sentence[i].Length - 1; k >= 0; k--)
                {
                    newRes = newRes + Sentence[i][k];
                }
                Sentence[i] = newRes;
            }
            else if (Sentence[i].ToLower().Contains("a") ||
                Sentence[i].ToLower().Contains("b") ||
                Sentence[i].ToLower().Contains("c") ||
                Sentence[i].ToLower().Contains("d") ||
                Sentence[i].ToLower().Contains("e") ||
                Sentence[i].ToLower().Contains("f") ||
                Sentence[i].ToLower().Contains("g") ||
                Sentence[i].ToLower().Contains("h") ||
                Sentence[i].ToLower().Contains("i") ||
                Sentence[i].ToLower().Contains("j") ||
                Sentence[i].ToLower().Contains("k") ||
                Sentence[i].ToLower().Contains("l") ||
                Sentence[i].ToLower().Contains("m") ||
                Sentence[i].ToLower().Contains("n") ||
                Sentence[i].ToLower().Contains("o") ||
                Sentence[i].ToLower().Contains("p") ||
                Sentence[i].ToLower().Contains("q") ||
                Sentence[i].ToLower().Contains("r") ||
                Sentence[i].ToLower().Contains("s") ||
                Sentence[i].ToLower().Contains("t") ||
                Sentence[i].ToLower().Contains("u") ||
                Sentence[i].ToLower().Contains("v") ||
                Sentence[i].ToLower().Contains("w") ||
                Sentence[i].ToLower().Contains("x") ||
                Sentence[i].ToLower().Contains("y") ||
                Sentence[i].ToLower().Contains("z") ||
                Sentence[i].ToLower().Contains("0") ||
                Sentence[i].ToLower().Contains("1") ||
                Sentence[i].ToLower().Contains("2") ||
                Sentence[i].ToLower().Contains("3") ||
                Sentence[i].ToLower().Contains("4") ||
                Sentence[i].ToLower().Contains("5") ||
                Sentence[i].ToLower().Contains("6") ||
                Sentence[i].ToLower().Contains("7") ||
                Sentence[i].ToLower().Contains("8") ||
                Sentence[i].ToLower().Contains("9")
                )
            {
                // Tokens containing any ASCII letter or digit, such as Latin words or mixed text
                // like "x2", are flipped back whole, so their own characters keep their original
                // order while their place among the Persian tokens stays reversed.
                string newRes = "";
                for (int k = Sentence[i].Length - 1; k >= 0; k--)
                {
                    newRes = newRes + Sentence[i][k];
                }
                Sentence[i] = newRes;
            }
            else if (Sentence[i].Trim() == ")")
            {
                // A lone bracket or guillemet is swapped for its partner because the reversal
                // turns each opening mark into a closing one; only tokens that are exactly that
                // mark after trimming are swapped.
                Sentence[i] = "(";
            }
            else if (Sentence[i].Trim() == "(")
            {
                Sentence[i] = ")";
            }
            else if (Sentence[i].Trim() == "«")
            {
                Sentence[i] = "»";
            }
            else if (Sentence[i].Trim() == "»")
            {
                Sentence[i] = "«";
            }
        }




        // Rejoins the tokens with a space after each, so empty tokens keep their spacing and the
        // result ends with a space.
        FinalResult = "";
        for (int i = 0; i < Sentence.Length; i++)
        {
            FinalResult = FinalResult + Sentence[i] + " ";
        }

        return FinalResult;
    }

    /// <summary>
    /// Replaces each of the ten Persian digits, which are consecutive code points starting at ۰,
    /// with the ASCII digit of the same value: ۵ becomes 5.
    /// </summary>
    public static string ChangeNOFaToNoEng(string matn)
    {
        for (int i = 0; i < 10; i++)
            matn = matn.Replace((char)('۰' + i), (char)('0' + i));
        return matn;
    }

    /// <summary>
    /// The inverse mapping: ASCII 0 to 9 become the matching Persian digits, so 5 becomes ۵.
    /// </summary>
    public static string ChangeNOEngToNoFA(string matn)
    {
        for (int i = 0; i < 10; i++)
            matn = matn.Replace((char)('0' + i), (char)('۰' + i));
        return matn;
    }

    /// <summary>
    /// Returns true for any character that is neither a listed Persian letter (ا and the letters
    /// the converters shape) nor an ASCII letter or digit, compared in lower case; punctuation,
    /// symbols and spaces return true. MakeMePersian uses it to decide whether a token's last
    /// character is set aside, and the converters use it to decide whether an unlisted character
    /// leaves IsChasban as it was.
    /// </summary>
    static bool CheckFatha(char s)
    {
        bool result = false;
        if (s == 'ا')
        {
            result = false;
        }
        else if (s == 'ب')
        {
            result = false;
        }
        else if (s == 'ج')
        {
            result = false;
        }
        else if (s == 'ث')
        {
            result = false;
        }
        else if (s == 'پ')
        {
            result = false;
        }
        else if (s == 'ت')
        {
            result = false;
        }
        else if (s == 'خ')
        {
            result = false;
        }
        else if (s == 'ح')
        {
            result = false;
        }
        else if (s == 'چ')
        {
            result = false;
        }
        else if (s == 'ض')
        {
            result = false;
        }
        else if (s == 'ص')
        {
            result = false;
        }
        else if (s == 'ش')
        {
            result = false;
        }
        else if (s == 'س')
        {
            result = false;
        }
        else if (s == 'غ')
        {
            result = false;
        }
        else if (s == 'ع')
        {
            result = false;
        }
        else if (s == 'ظ')
        {
            result = false;
        }
        else if (s == 'ط')
        {
            result = false;
        }
        else if (s == 'ل')
        {
            result = false;
        }
        else if (s == 'ک')
        {
            result = false;
        }
        else if (s == 'ك')
        {
            result = false;
        }
        else if (s == 'گ')
        {
            result = false;
        }
        else if (s == 'ق')
        {
            result = false;
        }
        else if (s == 'ف')
        {
            result = false;
        }
        else if (s == 'ه')
        {
            result = false;
        }
        else if (s == 'ن')
        {
            result = false;
        }
        else if (s == 'ی')
        {
            result = false;
        }
        else if (s == 'ي')
        {
            result = false;
        }
        else if (s == 'م')
        {
            result = false;
        }
        else if (s == 'ئ')
        {
            result = false;
        }
        else if (s == 'ز')
        {
            result = false;
        }
        else if (s == 'ر')
        {
            result = false;
        }
        else if (s == 'ژ')
        {
            result = false;
        }
        else if (s == 'ذ')
        {
            result = false;
        }
        else if (s == 'د')
        {
            result = false;
        }
        else if (s == 'و')
        {
            result = false;
        }
        else if (s.ToString().ToLower().Contains("a") ||
                s.ToString().ToLower().Contains("b") ||
                s.ToString().ToLower().Contains("c") ||
                s.ToString().ToLower().Contains("d") ||
                s.ToString().ToLower().Contains("e") ||
                s.ToString().ToLower().Contains("f") ||
                s.ToString().ToLower().Contains("g") ||
                s.ToString().ToLower().Contains("h") ||
                s.ToString().ToLower().Contains("i") ||
                s.ToString().ToLower().Contains("j") ||
                s.ToString().ToLower().Contains("k") ||
                s.ToString().ToLower().Contains("l") ||
                s.ToString().ToLower().Contains("m") ||
                s.ToString().ToLower().Contains("n") ||
                s.ToString().ToLower().Contains("o") ||
                s.ToString().ToLower().Contains("p") ||
                s.ToString().ToLower().Contains("q") ||
                s.ToString().ToLower().Contains("r") ||
                s.ToString().ToLower().Contains("s") ||
                s.ToString().ToLower().Contains("t") ||
                s.ToString().ToLower().Contains("u") ||
                s.ToString().ToLower().Contains("v") ||
                s.ToString().ToLower().Contains("w") ||
                s.ToString().ToLower().Contains("x") ||
                s.ToString().ToLower().Contains("y") ||
                s.ToString().ToLower().Contains("z") ||
                s.ToString().ToLower().Contains("0") ||
                s.ToString().ToLower().Contains("1") ||
                s.ToString().ToLower().Contains("2") ||
                s.ToString().ToLower().Contains("3") ||
                s.ToString().ToLower().Contains("4") ||
                s.ToString().ToLower().Contains("5") ||
                s.ToString().ToLower().Contains("6") ||
                s.ToString().ToLower().Contains("7") ||
                s.ToString().ToLower().Contains("8") ||
                s.ToString().ToLower().Contains("9")
                )
        {
            result = false;
        }
        else
            result = true;

        return result;
    }

    /// <summary>
    /// Returns false for ا, ز, ر, ژ, ذ, د and و and true for every other character, Persian or not;
    /// these seven are the letters the converters treat as not joining the letter that follows.
    /// </summary>
    static bool CheckChasban(char s)
    {
        bool result = false;

        if (s == 'ا')
        {
            result = false;
        }
        else if (s == 'ز')
        {
            result = false;
        }
        else if (s == 'ر')
        {
            result = false;
        }
        else if (s == 'ژ')
        {
            result = false;
        }
        else if (s == 'ذ')
        {
            result = false;
        }
        else if (s == 'د')
        {
            result = false;
        }
        else if (s == 'و')
        {
            result = false;
        }
        else
            result = true;

        return result;
    }

    /// <summary>
    /// Abbreviates an integer using truncating division: 999 stays "999", 1999 becomes "1K" and
    /// 2500000 becomes "2M". Any negative value is below 1000 and is returned in full.
    /// </summary>
    public static string AproximateVal(int val)
    {
        if (val < 1000)
            return val.ToString();
        else if (val >= 1000 && val < 1000000)
        {
            int newVal = val / 1000;
            return newVal.ToString() + "K";
        }
        else
            return (val / 1000000).ToString() + "M";
    }
}
