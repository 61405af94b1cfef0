using System;
using System.Text;
using System.Collections;

// This class provides two different functions.  The first is to take a string and break it into it's token pieces taking quotes into
// account.  The seocond is to determine, based on the token's contents and any quoting, whether the thing that was entered was a 
// valid SQL Identifier within DB2.  After ensuring validity, it then puts all the token pieces back together in uppercase unless 
// the user entered anything in quotes, in which case, what is inside the quotes will be added as is to the full string.

namespace IBM.Data.Tools.Utilities.Common
{
    /// <summary>
    /// Class to parse quoted SQL identifiers
    /// </summary>
    public class SQLIdentifierFormatter
    {
        public SQLIdentifierFormatter()
        {
        }

        /// <summary>
        /// Format each token as a SQL identifier and combine the tokens
        /// into a single name separated by dots.
        /// </summary>
        public static string CombineTheNames(string token1, string token2, string token3)
        {
            // Each part is formatted on its own before joining, so a quoted part keeps its case
            // and quotes while bare parts are uppercased; a null part stays null and adds nothing
            // to the result.
            token1 = FormatUserIdentifier(token1);
            token2 = FormatUserIdentifier(token2);
            token3 = FormatUserIdentifier(token3);

            // add the separators between the non-empty tokens
            if ((token1 != null) && (token1.Trim().Length > 0) &&
                (((token2 != null) && (token2.Trim().Length > 0)) || ((token3 != null) && (token3.Trim().Length > 0))))
                token1 += ".";

            // The dot after the middle part goes only between two non-empty neighbours, so a blank
            // middle part drops out with no doubled dot: ("S", "", "T") gives "S." + "" + "T" =
            // "S.T", while ("s", "t", "u") gives "S.T.U".
            if ((token2 != null) && (token2.Trim().Length > 0) && (token3 != null) && (token3.Trim().Length > 0))
                token2 += ".";

            return token1 + token2 + token3;
        }

        /// <summary>
        /// Doubles every single quote in the name so it can sit inside a single-quoted SQL literal;
        /// a name with no single quote is returned unchanged.
        /// </summary>
        public static void FormatSingleQuotedNameForObject(ref string objectName)
        {
            bool firstPart = true;
            string[] splittedComment;

            // Split gives one more piece than there are quotes, so "a'b" yields {"a", "b"} and
            // "a'" yields {"a", ""}.
            splittedComment = objectName.Split(new char[] { '\'' });

            string formatedComment = null;

            // A single piece means no quote was found, so the input is kept as it is.
            if (splittedComment.Length > 1)
            {
                foreach (string str in splittedComment)
                {
                    if (firstPart)
                    {
                        formatedComment = str;
                        firstPart = false;
                    }
                    else
                        formatedComment += str;

                    // Two quotes go after every piece, including the last, so one extra pair
                    // always sits at the end.
                    formatedComment += "'";
                    formatedComment += "'";
                }
                // Strips that extra trailing pair; for "a'b" the text "a''b''" becomes "a''b".
                formatedComment = formatedComment.Substring(0, formatedComment.Length - 2);
            }
            else
                formatedComment = objectName;

            objectName = formatedComment;
        }

        /// <summary>
        /// Characters which require the identifier to be quoted
        /// </summary>
        /// <param name="c">Character to check</param>
        /// <returns>True if the character needs quotes</returns>
        private static bool isExtraCharacter(char c)
        {
            // An identifier containing any of these characters cannot be written bare and must be
            // wrapped in double quotes.
            switch (c)
            {
                case ' ':
                case '!':
                case '"':
                case '#':
                case '$':
                case '%':
                case '&':
                case '\'':
                case '(':
                case ')':
                case '*':
                case '+':
                case ',':
                case '-':
                case '/':
                case ':':
                case ';':
                case '<':
                case '=':
                case '>':
                case '?':
                case '@':
                case '^':
                case '|':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Add double quotes to the string if they are not already added
        /// </summary>
        /// <param name="fromModel">True if coming from Model</param>
        /// <param name="identifier">Object Identifier</param>
        /// <param name="quotedIdentifier">Object Identifier with double quotes</param>
        /// <returns>True if string was modified</returns>
        public static bool QuoteIdentifier(bool fromModel, string identifier, out string quotedIdentifier)
        {
            // The result is true only for a user string that holds a lone double quote; a pair
            // written as two quotes counts as already escaped.
            bool quotesAdded = false;
            int length = identifier.Length;
            char c;
            StringBuilder sb = new StringBuilder();

            // The output is always wrapped in double quotes, whatever the return value says.
            sb.Append('"');

            for (int i = 0; i < length; i++)
            {
                c = identifier[i];

                // Add doubling double-quotes
                if (c == '"')
                {
                    // Every double quote is written doubled; for model text each one is doubled
                    // with no pairing check, so "a""b" becomes "a""""b".
                    sb.Append('"', 2);

                    if (!fromModel)
                    {
                        // For user text a doubled quote pair is consumed as one escaped quote and
                        // written once as a pair, so "a""b" stays "a""b".
                        if (i < length - 1)
                            if (identifier[i + 1] == '"')
                            {
                                i++;
                                continue;
                            }

                        // Reached only by a lone quote, which marks the input as not properly
                        // escaped.
                        quotesAdded = true;
                    }
                }
                else
                    sb.Append(c);
            }

            sb.Append('"');
            quotedIdentifier = sb.ToString();
            return (quotesAdded);
        }

        /// <summary>
        /// Add single quotes around the string, doubling any double quotes inside it
        /// </summary>
        /// <param name="fromModel">True if coming from Model</param>
        /// <param name="identifier">Object Identifier</param>
        /// <param name="quotedIdentifier">Object Identifier with single quotes</param>
        /// <returns>True if string was modified</returns>
        private static bool QuoteIdentifierWithSingleQuote(bool fromModel, string identifier, out string quotedIdentifier)
        {
            // Same pairing rules as QuoteIdentifier, but the wrapper is a single quote; single
            // quotes inside are not doubled.
            bool quotesAdded = false;
            int length = identifier.Length;
            char c;
            StringBuilder sb = new StringBuilder();

            sb.Append('\'');

            for (int i = 0; i < length; i++)
            {
                c = identifier[i];

                // Add doubling double-quotes
                if (c == '"')
                {
                    sb.Append('"', 2);

                    if (!fromModel)
                    {
                        if (i < length - 1)
                            if (identifier[i + 1] == '"')
                            {
                                i++;
                                continue;
                            }

                        quotesAdded = true;
                    }
                }
                else
                    sb.Append(c);
            }

            sb.Append('\'');
            quotedIdentifier = sb.ToString();
            return (quotesAdded);
        }

        /// <summary>
        /// Check if single string is valid for Db2 
        /// </summary>
        /// <param name="userString">Identifier</param>
        /// <param name="fixedString">Identifier formatted for Db2</param>
        /// <returns>true if identifier is valid</returns>
        /// <remarks>Rules for Db2 LUW
        /// 
        /// Leading and trailing spaces are removed.
        /// If the identifier is enclosed in double-quotes, all double-quote
        ///     characters inside must occur in pairs.
        /// Otherwise the identifier must not contain special characters;
        ///     a valid identifier is returned in uppercase.
        /// </remarks>
        public static bool isValidUserIdentifier(string userString, out string fixedString)
        {
            int length;
            bool isValid;

            // Identifier is null
            if (userString == null)
            {
                // A null or empty identifier is accepted as valid and passed back unchanged.
                fixedString = userString;
                return (true);
            }

            // Identifier is empty
            if (userString.Length == 0)
            {
                fixedString = userString;
                return (true);
            }

            // Identifier is all spaces
            userString = userString.Trim();
            // After trimming, an all-space name turns into one space instead of an empty string.
            length = userString.Length;
            if (length == 0)
            {
                //No empty names; set this field as blank
                fixedString = " ";
                return (true);
            }

            // Identifier is enclosed in double-quotes
            if ((length >= 2) && (userString[0] == '"') && (userString[length - 1] == '"'))
            {
                // Identifier contains any double-quote that is not paired.
                isValid = !QuoteIdentifier(false, userString.Substring(1, length - 2), out fixedString);
                // For a name already wrapped in double quotes, the inner text is re-quoted and the
                // name is valid only if every inner quote is paired; the case inside the quotes is
                // kept.
                return (isValid);
            }

            // Check if there are characters which need quotes
            isValid = true;
            // The scan stops at the first special character.
            for (int i = 0; isValid && (i < length); i++)
                isValid = !isExtraCharacter(userString[i]);

            // A bare valid name is uppercased; an invalid one still gets a quoted form, but the
            // return value tells the caller to treat it as not valid.
            if (isValid)
                fixedString = userString.ToUpper();
            else
                QuoteIdentifier(false, userString, out fixedString);

            return (isValid);
        }

        /// <summary>
        /// Check if single string is valid for De2 and does some minor formatting
        /// </summary>
        /// <param name="userString">Identifier</param>
        /// <returns>string identifier formated to be used in DB2</returns>
        public static string FormatUserIdentifier(string userString)
        {
            string fixedString;

            // Returns the input untouched when it is not valid, so the quoted form built for an
            // invalid name is never used here.
            if (isValidUserIdentifier(userString, out fixedString))
                return (fixedString);
            else
                return (userString);
        }

        /// <summary>
        /// Check if single string is valid for model and does some minor 
        /// formatting to use in a model
        /// </summary>
        /// <param name="modelString">Object Identifier</param>
        /// <param name="flags">High level format options</param>
        /// <returns>string identifier formated to be used in a model</returns>
        public static string FormatModelIdentifier(string modelString, FormatFlags flags)
        {
            // DefaultLowerCase picks the variant where uppercase letters force quotes; otherwise
            // every model name is quoted.
            if ((flags & FormatFlags.DefaultLowerCase) == FormatFlags.DefaultLowerCase)
                return (FormatModelIdentifierIDS(modelString));
            else
                return (FormatModelIdentifier(modelString));
        }

        /// <summary>
        /// Check if single string is valid for model and does some minor 
        /// formatting to use in a model
        /// </summary>
        /// <param name="modelString">object being inserted into the model</param>
        /// <returns>string identifier formated to be used in a model</returns>
        /// <remarks>
        /// Only trailing spaces are removed, as preceding spaces are allowed
        /// for DB2 for LUW. The identifier is always quoted.
        /// </remarks>
        public static string FormatModelIdentifier(string modelString)
        {
            int length;
            string result;

            // Identifier is null
            if (modelString == null)
                return (modelString);

            // Identifier is empty
            if (modelString.Length == 0)
                return (modelString);

            // Remove trailing spaces
            modelString = modelString.TrimEnd(new char[] { });
            // TrimEnd with an empty array trims whitespace, so leading spaces stay part of the
            // name.
            length = modelString.Length;

            // Identifier is all spaces
            if (length == 0)
                return ("\" \"");

            // With fromModel true, every inner double quote is doubled without a pairing check.
            QuoteIdentifier(true, modelString, out result);

            // Runs on the quoted result, so the quotes added above are already in place when it is
            // called.
            UIUtilities.CleanupSpecialChars(ref result);

            return (result);
        }

        /// <summary>
        /// Check if single string is valid for model and does some minor 
        /// formatting to use in a model
        /// </summary>
        /// <param name="modelString">object being inserted into the model</param>
        /// <returns>string identifier formated to be used in a model</returns>
        /// <remarks>
        /// Special characters and uppercase letters need quotes.
        /// </remarks>
        public static string FormatModelIdentifierIDS(string modelString)
        {
            int length;
            bool containsChars;
            string result;
            char c;

            // Identifier is null
            if (modelString == null)
                return (modelString);
            
            // Identifier is empty
            if (modelString.Length == 0)
                return (modelString);

            // Remove trailing spaces
            modelString = modelString.TrimEnd(new char[] { });
            // Only trailing whitespace is removed here; leading spaces are kept.
            length = modelString.Length;

            // Identifier is all spaces
            if (length == 0)
                return ("\" \"");

            // Check each character in the model name
            containsChars = false;
            // The loop stops on the first character that needs quoting: a special character or an
            // uppercase A to Z letter; non-ASCII letters never force quotes.
            for (int i = 0; (i < length) && !containsChars; i++)
            {
                c = modelString[i];
                if (isExtraCharacter(c))
                    containsChars = true;
                else
                    containsChars = (c >= 'A') && (c <= 'Z');
            }

            // A name made only of lowercase letters, digits and other unlisted characters is left
            // bare.
            if ((containsChars))
                QuoteIdentifier(true, modelString, out result);
            else
                result = modelString;

            
            UIUtilities.CleanupSpecialChars(ref result); 
            
            return (result);
        }

        /// <summary>
        /// Check if single string is valid for model and does some minor 
        /// formatting to use in a model
        /// </summary>
        /// <param name="modelString">Identifier</param>
        /// <returns>string identifier formated to be used in a model</returns>
        public static string FormatModelIdentifierNoTrim(string modelString)
        {
            // No trimming here, so leading and trailing spaces survive; spaces are still special
            // characters, so a name holding one gets quoted.
            int length;
            bool containsChars;
            string result;
            char c;

            // Identifier is null
            if (modelString == null)
            {
                return (modelString);
            }

            // Identifier is empty
            if (modelString.Length == 0)
            {
                return (modelString);
            }

            // Check each character in the model name
            length = modelString.Length;
            containsChars = false;
            // Mirror of the lowercase-default rule: here a lowercase a to z letter forces quoting,
            // uppercase does not.
            for (int i = 0; (i < length) && !containsChars; i++)
            {
                // Special characters and lowercase letters need quotes
                c = modelString[i];
                if (isExtraCharacter(c))
                {
                    containsChars = true;
                }
                else
                {
                    containsChars = (c >= 'a') && (c <= 'z');
                }
            }

            if ((containsChars))
            {
                QuoteIdentifier(true, modelString, out result);
            }
            else
            {
                result = modelString;
            }


            UIUtilities.CleanupSpecialChars(ref result);

            return (result);
        }

        /// <summary>
        /// Check if single string is valid for model and does some minor 
        /// formatting to use in a model
        /// </summary>
        /// <param name="modelString">Identifier</param>
        /// <returns>string identifier formated to be used in a model</returns>
        public static string FormatModelIdentifierWithSingleQuote(string modelString)
        {
            // Follows the same rules as FormatModelIdentifierNoTrim but trims the end and wraps
            // quoted names in single quotes.
            int length;
            bool containsChars;
            string result;
            char c;

            // Identifier is null
            if (modelString == null)
                return (modelString);

            // Identifier is empty
            if (modelString.Length == 0)
                return (modelString);

            // Remove trailing spaces
            modelString = modelString.TrimEnd(new char[] { });
            length = modelString.Length;

            // Identifier is all spaces
            if (length == 0)
                return ("\" \"");

            // Check each character in the model name
            containsChars = false;
            for (int i = 0; (i < length) && !containsChars; i++)
            {
                // Special characters and lowercase letters need quotes
                c = modelString[i];
                if (isExtraCharacter(c))
                    containsChars = true;
                else
                    containsChars = (c >= 'a') && (c <= 'z');
            }

            if ((containsChars))
                QuoteIdentifierWithSingleQuote(true, modelString, out result);
            else
                result = modelString;

            UIUtilities.CleanupSpecialChars(ref result);

            return (result);
        }

        /// <summary>
        /// Parse an identifier and remove any quotes if the identifier is properly quoted
        /// </summary>
        /// <param name="userString">Identifier</param>
        /// <returns>Identifier without double quotes</returns>
        public static string ParseUserIdentifier(string userString) => ParseUserIdentifier(userString, FormatFlags.Default);

        /// <summary>
        /// Parse an identifier and remove any quotes if the identifier is properly quoted
        /// </summary>
        /// <param name="userString">Identifier</param>
        /// <returns>Identifier without double quotes</returns>
        public static string ParseUserIdentifier(string userString, FormatFlags flags)
        {
            int length;
            char c;
            StringBuilder sb;

            // Is this a null string
            if (userString == null)
                return (userString);

            // Is this an empty string
            if (userString.Length == 0)
                return (userString);

            // Is this a string with all spaces
            userString = userString.Trim();
            // Trimmed before the quote check, so a quoted name padded with spaces is still
            // recognised as quoted.
            length = userString.Length;

            // If there are no characters, return a single space.
            // This works around a WB and Data Server issue with SYSIBM.SYSDUMMY1
            // Explode when a space is comitted to TEXT, but not while in VARCHAR
            // At the UI, we will allow the space.
            if (length == 0)
                return (" ");

            // Does this string start and end with a doublequote
            if ((length >= 2) && (userString[0] == '"') && (userString[length - 1] == '"'))
            {
                sb = new StringBuilder();

                // Walks only the text between the outer quotes; a doubled quote is read as one
                // quote character.
                for (int i = 1; i < length - 1; i++)
                {
                    c = userString[i];
                    if (c == '"')
                    {
                        // The bound keeps the pair check from reaching the closing quote, so an
                        // inner quote right before it is kept as a single quote.
                        if ((i < length - 2) && (userString[i + 1] == '"'))
                            i++;
                    }
                    sb.Append(c);
                }
                return (sb.ToString());
            }

            // No doublequote detected; return all caps
            if ((flags & FormatFlags.DefaultLowerCase) == FormatFlags.DefaultLowerCase)
                return (userString.ToLower());
            else
                return (userString.ToUpper());
        }

        /// <summary>
        /// Convert table with all identities and parse each individual element in UI
        /// </summary>
        /// <param name="userStrings">Identifier</param>
        public static ArrayList ParseUserIdentifiers(string userStrings) =>
            ParseUserIdentifiers(userStrings, FormatFlags.Default);

        /// <summary>
        /// Convert string into identifiers in UI
        /// </summary>
        /// <param name="userStrings">Identifier</param>
        /// <param name="flags">High level format options</param>
        /// <returns>List of identifiers, or null if the string is not valid</returns>
        public static ArrayList ParseUserIdentifiers(string userStrings, FormatFlags flags)
        {
            // A split on dots that honours double quotes. A bare part is case-folded, a quoted
            // part keeps its case and has its doubled quotes reduced to one, and a stray character
            // makes the result null.
            bool valid = true;
            bool expectingPart;
            bool inPart;
            bool afterPart;
            bool quoted;
            int length;
            char c;
            ArrayList identifiers;
            StringBuilder sb;

            if (userStrings == null)
                return (null);

            if (userStrings.Length == 0)
                return (null);

            // Trim first so spaces at the ends never open or close a part.
            userStrings = userStrings.Trim();
            length = userStrings.Length;
            expectingPart = true;
            inPart = false;
            afterPart = false;
            quoted = false;
            identifiers = new ArrayList();
            sb = new StringBuilder();

            for (int i = 0; i < length; i++)
            {
                c = userStrings[i];

                if (expectingPart)
                {
                    // The opening quote is not stored; quoted tells later characters that dots and
                    // spaces belong to the name.
                    if (c == '"')
                    {
                        // Start of a quoted part
                        quoted = true;
                        expectingPart = false;
                        inPart = true;
                    }
                    else if (c == '.')
                    {
                        // Empty part
                        identifiers.Add(" ");
                    }
                    else if (!char.IsWhiteSpace(userStrings, i))
                    {
                        sb.Append(c);
                        expectingPart = false;
                        inPart = true;
                    }
                }
                else if (inPart)
                {
                    if (c == '"')
                    {
                        if (!quoted)
                        {
                            // A quote inside a bare part makes the whole input invalid; the
                            // character is still stored, but null is returned at the end.
                            valid = false;
                            sb.Append('"');
                        }
                        else if ((i < length - 1) && (userStrings[i + 1] == '"'))
                        {
                            // Paired double-quote inside a quoted part
                            sb.Append('"');
                            // Skips the second quote of a pair so it is not read as the closing
                            // quote.
                            i++;
                        }
                        else
                        {
                            // End of a quoted part
                            identifiers.Add(sb.ToString());
                            sb.Length = 0;
                            quoted = false;
                            inPart = false;
                            // After a closing quote only spaces or a dot may follow; anything else
                            // makes the input invalid.
                            afterPart = true;
                        }
                    }
                    else if (!char.IsWhiteSpace(userStrings, i))
                    {
                        // Inside quotes a dot is part of the name; outside, it ends the part.
                        if ((c != '.') || quoted)
                            sb.Append(c);
                        else
                        {
                            // End of an unquoted part
                            if ((flags & FormatFlags.DefaultLowerCase) == FormatFlags.DefaultLowerCase)
                                identifiers.Add(sb.ToString().ToLower());
                            else
                                identifiers.Add(sb.ToString().ToUpper());
                            sb.Length = 0;
                            inPart = false;
                            // Goes straight to waiting for the next part, since the dot has
                            // already been consumed.
                            expectingPart = true;
                        }
                    }
                    else if (quoted)
                        sb.Append(c);
                    else
                    {
                        // Unquoted part ended by a space
                        if ((flags & FormatFlags.DefaultLowerCase) == FormatFlags.DefaultLowerCase)
                            identifiers.Add(sb.ToString().ToLower());
                        else
                            identifiers.Add(sb.ToString().ToUpper());
                        sb.Length = 0;
                        inPart = false;
                        // A bare part that ends in a space must be followed by a dot, so "A B" is
                        // invalid while "A .B" is allowed.
                        afterPart = true;
                    }
                }
                else if (afterPart)
                {
                    if (c == '.')
                    {
                        afterPart = false;
                        expectingPart = true;
                    }
                    else if (c != ' ')
                        valid = false;
                }
            }

            // Keeps the last part when the input runs out mid-part. An unclosed quoted part is
            // also kept here and case-folded, which differs from a properly closed quoted part.
            if (inPart)
            {
                if ((flags & FormatFlags.DefaultLowerCase) == FormatFlags.DefaultLowerCase)
                    identifiers.Add(sb.ToString().ToLower());
                else
                    identifiers.Add(sb.ToString().ToUpper());
            }

            // Checked after the last part is added, so any stray character discards all the parts
            // found.
            if (!valid)
                return (null);

            // Input that yields no parts, such as an all-space string, gives null rather than an
            // empty list.
            if (identifiers.Count > 0)
                return (identifiers);

            return (null);
        }

        /// <summary>
        /// Convert WB ouput database name into identifiers in UI
        /// </summary>
        /// <param name="userStrings">Identifier</param>
        /// <returns>List of identifiers, or null if the string is not valid</returns>
        public static ArrayList ParseUserIdentifiersWB(string userStrings)
        {
            // Same state machine as ParseUserIdentifiers, except bare parts keep their case.
            bool valid = true;
            bool expectingPart;
            bool inPart;
            bool afterPart;
            bool quoted;
            int length;
            char c;
            ArrayList identifiers;
            StringBuilder sb;

            if (userStrings == null)
                return (null);

            if (userStrings.Length == 0)
                return (null);

            userStrings = userStrings.Trim();
            length = userStrings.Length;
            expectingPart = true;
            inPart = false;
            afterPart = false;
            quoted = false;
            identifiers = new ArrayList();
            sb = new StringBuilder();

            for (int i = 0; i < length; i++)
            {
                c = userStrings[i];

                if (expectingPart)
                {
                    if (c == '"')
                    {
                        // Start of a quoted part
                        quoted = true;
                        expectingPart = false;
                        inPart = true;
                    }
                    else if (c == '.')
                    {
                        // Empty part
                        identifiers.Add(" ");
                    }
                    else if (!char.IsWhiteSpace(userStrings, i))
                    {
                        sb.Append(c);
                        expectingPart = false;
                        inPart = true;
                    }
                }
                else if (inPart)
                {
                    if (c == '"')
                    {
                        if (!quoted)
                        {
                            valid = false;
                            sb.Append('"');
                        }
                        else if ((i < length - 1) && (userStrings[i + 1] == '"'))
                        {
                            // Paired double-quote inside a quoted part
                            sb.Append('"');
                            i++;
                        }
                        else
                        {
                            // End of a quoted part
                            identifiers.Add(sb.ToString());
                            sb.Length = 0;
                            quoted = false;
                            inPart = false;
                            afterPart = true;
                        }
                    }
                    else if (!char.IsWhiteSpace(userStrings, i))
                    {
                        if ((c != '.') || quoted)
                            sb.Append(c);
                        else
                        {
                            // End of an unquoted part
                            identifiers.Add(sb.ToString());
                            sb.Length = 0;
                            inPart = false;
                            expectingPart = true;
                        }
                    }
                    else if (quoted)
                        sb.Append(c);
                    else
                    {
                        // Unquoted part ended by a space
                        identifiers.Add(sb.ToString());
                        sb.Length = 0;
                        inPart = false;
                        afterPart = true;
                    }
                }
                else if (afterPart)
                {
                    if (c == '.')
                    {
                        afterPart = false;
                        expectingPart = true;
                    }
                    else if (c != ' ')
                        valid = false;
                }
            }

            // An unclosed final part is kept as it is.
            if (inPart)
                identifiers.Add(sb.ToString());

            if (!valid)
                return (null);

            if (identifiers.Count > 0)
                return (identifiers);

            return (null);
        }

        /// <summary>
        /// A null or blank comment is returned as it came, and a blank one is not trimmed.
        /// Otherwise the comment is trimmed and its single quotes are doubled, ready for a
        /// single-quoted literal.
        /// </summary>
        public static string FormatUserComment(string comment)
        {
            if ((comment != null) && (comment.Trim().Length != 0))
            {
                if ((comment != null) && (comment.Trim().Length > 0))//create comment statement needs quote escape in the string
                {
                    comment = comment.Trim().Replace("'", "''");
                }
            }

            return comment;
        }
    }
}
