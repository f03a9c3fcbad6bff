// Script interpreter for bot code: the lexer, turning program text into LEX_TYPES tokens with their lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TinyJS_Script
{
    /// <summary>
    /// One token from the lexer. mType holds either a LEX_TYPES value or, for a lone character such
    /// as '(' or ';', the character code itself, so the parser can compare it with a char literal.
    /// </summary>
    class CScriptToken
    {
        public int mType;
        /// <summary>
        /// For LEX_INT and LEX_FLOAT this is the number re-printed in invariant form, not the
        /// source text. For LEX_STR it is the content with escapes resolved and the quotes removed.
        /// </summary>
        public string mText;
        /// <summary>
        /// The 1-based line of the token's first character; a string token keeps the line its
        /// opening quote is on.
        /// </summary>
        public int mLine;

        public CScriptToken(int type, string text, int line)
        {
            mType = type;
            mText = text;
            mLine = line;
        }
    }

    class CScriptLex
    {
        /// <summary>
        /// Next gives a listed word the type LEX_R_LIST_START plus its index here, so this order
        /// has to follow the order of the reserved-word values in LEX_TYPES. A word not listed
        /// becomes LEX_ID.
        /// </summary>
        static readonly string[] sReserved =
        {
            "if", "else", "do", "while", "for", "break", "continue", "function", "return",
            "var", "true", "false", "null", "undefined", "new"
        };

        // Longest first, so that ">>>" wins over ">>" and ">>=" over ">>".
        static readonly string[] sOperatorText =
        {
            "===", "!==", "<<=", ">>>", ">>=",
            "==", "!=", "<=", "<<", ">=", ">>", "+=", "-=", "++", "--", "&=", "&&", "|=", "||", "^="
        };
        /// <summary>
        /// Entry i is the type of the operator text at index i of sOperatorText, and OperatorText
        /// searches the two the other way round, so both arrays must keep the same length and
        /// order.
        /// </summary>
        static readonly LEX_TYPES[] sOperatorType =
        {
            LEX_TYPES.LEX_TYPEEQUAL, LEX_TYPES.LEX_NTYPEEQUAL, LEX_TYPES.LEX_LSHIFTEQUAL, LEX_TYPES.LEX_RSHIFTUNSIGNED, LEX_TYPES.LEX_RSHIFTEQUAL,
            LEX_TYPES.LEX_EQUAL, LEX_TYPES.LEX_NEQUAL, LEX_TYPES.LEX_LEQUAL, LEX_TYPES.LEX_LSHIFT, LEX_TYPES.LEX_GEQUAL,
            LEX_TYPES.LEX_RSHIFT, LEX_TYPES.LEX_PLUSEQUAL, LEX_TYPES.LEX_MINUSEQUAL, LEX_TYPES.LEX_PLUSPLUS, LEX_TYPES.LEX_MINUSMINUS,
            LEX_TYPES.LEX_ANDEQUAL, LEX_TYPES.LEX_ANDAND, LEX_TYPES.LEX_OREQUAL, LEX_TYPES.LEX_OROR, LEX_TYPES.LEX_XOREQUAL
        };

        /// <summary>
        /// mText is the whole program, mPos the index of the next unread character and mLine the
        /// current 1-based line; Next and its helpers advance mPos and mLine together.
        /// </summary>
        string mText;
        int mPos;
        int mLine;

        /// <summary>
        /// Lexes the whole text at once. The list ends with exactly one LEX_EOF token, which lets
        /// the parser read its current token without a bounds check. A null text gives just that
        /// EOF token. Number and string errors are thrown from here, before any parsing starts.
        /// </summary>
        public static List<CScriptToken> Tokenise(string text)
        {
            CScriptLex lex = new CScriptLex();
            lex.mText = text ?? string.Empty;
            lex.mLine = 1;
            List<CScriptToken> tokens = new List<CScriptToken>();
            CScriptToken token;
            do
            {
                token = lex.Next();
                tokens.Add(token);
            }
            while (token.mType != (int)LEX_TYPES.LEX_EOF);
            return tokens;
        }

        // The name used in TokenMismatchException: the enum name, or the quoted character.
        public static string TokenName(int type)
        {
            // Types from 1 to 255 are read as single characters, so a ';' shows as the quoted
            // character rather than as a number.
            if (type > 0 && type < 256)
            {
                return "'" + (char)type + "'";
            }
            return ((LEX_TYPES)type).ToString();
        }

        // The operator as written, for UnsupportedOperationException.
        public static string OperatorText(int type)
        {
            if (type > 0 && type < 256)
            {
                return ((char)type).ToString();
            }
            // Multi-character operators are found by their index in sOperatorType; a type that is
            // no listed operator falls back to TokenName.
            for (int i = 0; i < sOperatorType.Length; i++)
            {
                if ((int)sOperatorType[i] == type)
                {
                    return sOperatorText[i];
                }
            }
            return TokenName(type);
        }

        char Peek(int offset)
        {
            int i = mPos + offset;
            // Reading past the end gives '\0', which matches none of the lexer's tests, so callers
            // can look ahead without checking the length.
            return i < mText.Length ? mText[i] : '\0';
        }

        void SkipSpaceAndComments()
        {
            while (mPos < mText.Length)
            {
                char c = mText[mPos];
                // The newline test comes before char.IsWhiteSpace, which also accepts '\n', so
                // every newline is counted.
                if (c == '\n')
                {
                    mLine++;
                    mPos++;
                }
                else if (char.IsWhiteSpace(c))
                {
                    mPos++;
                }
                else if (c == '/' && Peek(1) == '/')
                {
                    // The line comment stops on the '\n' without taking it, leaving the newline
                    // for the branch above to count.
                    while (mPos < mText.Length && mText[mPos] != '\n')
                    {
                        mPos++;
                    }
                }
                else if (c == '/' && Peek(1) == '*')
                {
                    mPos += 2;
                    while (mPos < mText.Length && !(mText[mPos] == '*' && Peek(1) == '/'))
                    {
                        if (mText[mPos] == '\n')
                        {
                            mLine++;
                        }
                        mPos++;
                    }
                    mPos += 2;
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the next token: EOF at the end, otherwise a word, a number, a string or a listed
        /// operator, tested in that order, or else the single character as its own type. Each token
        /// carries the line it starts on.
        /// </summary>
        CScriptToken Next()
        {
            SkipSpaceAndComments();
            if (mPos >= mText.Length)
            {
                return new CScriptToken((int)LEX_TYPES.LEX_EOF, string.Empty, mLine);
            }
            char c = mText[mPos];
            if (char.IsLetter(c) || c == '_' || c == '$')
            {
                int start = mPos;
                while (mPos < mText.Length && (char.IsLetterOrDigit(mText[mPos]) || mText[mPos] == '_' || mText[mPos] == '$'))
                {
                    mPos++;
                }
                string word = mText.Substring(start, mPos - start);
                int reserved = Array.IndexOf(sReserved, word);
                // Example: "while" sits at index 3 of sReserved, so its type is LEX_R_LIST_START +
                // 3; "whilex" is not listed and becomes LEX_ID.
                int type = reserved >= 0 ? (int)LEX_TYPES.LEX_R_LIST_START + reserved : (int)LEX_TYPES.LEX_ID;
                return new CScriptToken(type, word, mLine);
            }
            // A dot starts a number only when a digit follows it, so ".5" is a number and "a.b"
            // gives a '.' token.
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(Peek(1))))
            {
                return ReadNumber();
            }
            if (c == '"' || c == '\'')
            {
                return ReadString(c);
            }
            // The first match wins, which is why the three-character operators come first: "<<="
            // is taken whole rather than as "<<" and then "=".
            for (int i = 0; i < sOperatorText.Length; i++)
            {
                if (string.CompareOrdinal(mText, mPos, sOperatorText[i], 0, sOperatorText[i].Length) == 0)
                {
                    mPos += sOperatorText[i].Length;
                    return new CScriptToken((int)sOperatorType[i], sOperatorText[i], mLine);
                }
            }
            mPos++;
            // Any other character, such as '=', '+' or '{', becomes a token whose type is its
            // character code.
            return new CScriptToken(c, c.ToString(), mLine);
        }

        /// <summary>
        /// Scans a decimal, hex (0x) or float literal. It becomes LEX_INT when it is a whole number
        /// that fits in an int, and LEX_FLOAT otherwise. The token text is the re-printed value, so
        /// "007" becomes "7". Bad text throws NumberParsingException carrying the current line.
        /// </summary>
        CScriptToken ReadNumber()
        {
            int start = mPos;
            bool isFloat = false;
            bool isHex = mText[mPos] == '0' && (Peek(1) == 'x' || Peek(1) == 'X');
            if (isHex)
            {
                mPos += 2;
                while (mPos < mText.Length && Uri.IsHexDigit(mText[mPos]))
                {
                    mPos++;
                }
            }
            else
            {
                while (mPos < mText.Length && char.IsDigit(mText[mPos]))
                {
                    mPos++;
                }
                // A fraction or an exponent makes the literal a float: "1.5", "5." and "2e3" all
                // give LEX_FLOAT.
                if (Peek(0) == '.')
                {
                    isFloat = true;
                    mPos++;
                    while (mPos < mText.Length && char.IsDigit(mText[mPos]))
                    {
                        mPos++;
                    }
                }
                if (Peek(0) == 'e' || Peek(0) == 'E')
                {
                    isFloat = true;
                    mPos++;
                    if (Peek(0) == '+' || Peek(0) == '-')
                    {
                        mPos++;
                    }
                    while (mPos < mText.Length && char.IsDigit(mText[mPos]))
                    {
                        mPos++;
                    }
                }
            }
            // Letters straight after the digits (as in "3abc") make the whole word a bad number.
            while (mPos < mText.Length && (char.IsLetterOrDigit(mText[mPos]) || mText[mPos] == '_'))
            {
                mPos++;
            }
            string text = mText.Substring(start, mPos - start);
            long whole = 0;
            double real = 0;
            bool ok;
            if (isHex)
            {
                // "0x" with no digits leaves text of length 2 and fails. A hex value is also kept
                // in real so that it can become a float token when it is too big for an int.
                ok = text.Length > 2 && long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out whole);
                real = ok ? whole : 0;
            }
            else if (isFloat)
            {
                ok = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real);
                whole = 0;
            }
            else
            {
                ok = long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out whole);
                real = whole;
                // A decimal too large for a long, such as "99999999999999999999", is read again as
                // a double and comes out as LEX_FLOAT.
                if (!ok && text.Length > 0 && IsAllDigits(text))
                {
                    ok = double.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out real);
                    isFloat = true;
                }
            }
            if (!ok)
            {
                NumberParsingException e = new NumberParsingException(text, "Cannot parse number " + text);
                e.mLineNumber = mLine;
                throw e;
            }
            // Whole values outside the int range fall through to LEX_FLOAT. For example,
            // 3000000000 and 0xFFFFFFFF (4294967295) both do.
            if (!isFloat && whole >= int.MinValue && whole <= int.MaxValue)
            {
                return new CScriptToken((int)LEX_TYPES.LEX_INT, ((int)whole).ToString(CultureInfo.InvariantCulture), mLine);
            }
            // The "R" format prints the double so that double.Parse in the parser reads back the
            // same value.
            return new CScriptToken((int)LEX_TYPES.LEX_FLOAT, real.ToString("R", CultureInfo.InvariantCulture), mLine);
        }

        /// <summary>
        /// Tells an overflowing decimal apart from malformed text such as "12ab", which must still
        /// fail.
        /// </summary>
        static bool IsAllDigits(string text)
        {
            foreach (char c in text)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads from the opening quote to the matching one; the other quote character may appear
        /// inside unescaped. \n, \t, \r and \0 become control characters, and any other escaped
        /// character, a quote or backslash included, is kept as itself.
        /// </summary>
        CScriptToken ReadString(char quote)
        {
            int line = mLine;
            StringBuilder sb = new StringBuilder();
            mPos++;
            while (true)
            {
                // A string may not run past the end of the text or across a raw newline; the error
                // names the line the string started on.
                if (mPos >= mText.Length || mText[mPos] == '\n')
                {
                    GenericParserException e = new GenericParserException("Unterminated string");
                    e.mLineNumber = line;
                    throw e;
                }
                char c = mText[mPos++];
                if (c == quote)
                {
                    break;
                }
                if (c == '\\' && mPos < mText.Length)
                {
                    c = mText[mPos++];
                    switch (c)
                    {
                        case 'n': c = '\n'; break;
                        case 't': c = '\t'; break;
                        case 'r': c = '\r'; break;
                        case '0': c = '\0'; break;
                    }
                }
                sb.Append(c);
            }
            return new CScriptToken((int)LEX_TYPES.LEX_STR, sb.ToString(), line);
        }
    }
}
