// Script interpreter for bot code: the recursive-descent parser that turns tokens into a syntax tree.
using System;
using System.Collections.Generic;

namespace TinyJS_Script
{
    /// <summary>
    /// Block through Empty are the statement kinds built by ParseStatement; Literal through
    /// Conditional are expression kinds built from ParseAssignment down to ParsePrimary.
    /// </summary>
    enum CScriptNodeKind
    {
        Block, Var, FunctionDecl, If, While, Do, For, Break, Continue, Return, Expression, Empty,
        Literal, Ident, Function, ObjectLiteral, ArrayLiteral, Member, Index, Call,
        Unary, PreIncrement, PostIncrement, Binary, Logical, Assign, Conditional
    }

    // One node of the tree. Which fields are used depends on the kind (see the Parse methods).
    class CScriptNode
    {
        public CScriptNodeKind mKind;
        public int mLine;
        /// <summary>
        /// The operator's token type for Unary, Binary, Logical, Assign, PreIncrement and
        /// PostIncrement nodes, such as '+' or LEX_PLUSEQUAL.
        /// </summary>
        public int mOp;
        public string mName;
        /// <summary>
        /// The constant of a Literal node, built once when the literal is parsed.
        /// </summary>
        public CScriptVar mValue;
        /// <summary>
        /// mA is the main child: an operand, left side, condition, callee, object or function body.
        /// mB, mC and mD hold the further parts, as noted at each Parse method.
        /// </summary>
        public CScriptNode mA;
        public CScriptNode mB;
        public CScriptNode mC;
        public CScriptNode mD;
        /// <summary>
        /// mItems holds child lists (block statements, call arguments, var initialisers, literal
        /// entries) and mNames the matching names (var names, parameters, object keys).
        /// </summary>
        public List<CScriptNode> mItems;
        public List<string> mNames;

        public CScriptNode(CScriptNodeKind kind, int line)
        {
            mKind = kind;
            mLine = line;
        }
    }

    /// <summary>
    /// Parses by recursive descent over the list from CScriptLex, with one method per precedence
    /// level, each calling the next tighter one. mLoopDepth and mFunctionDepth track nesting so
    /// that break, continue and return are checked while parsing.
    /// </summary>
    class CScriptParser
    {
        // Binary operators by precedence, loosest first; the first two levels short-circuit.
        static readonly int[][] sBinaryLevels =
        {
            new int[] { (int)LEX_TYPES.LEX_OROR },
            new int[] { (int)LEX_TYPES.LEX_ANDAND },
            new int[] { '|' },
            new int[] { '^' },
            new int[] { '&' },
            new int[] { (int)LEX_TYPES.LEX_EQUAL, (int)LEX_TYPES.LEX_NEQUAL, (int)LEX_TYPES.LEX_TYPEEQUAL, (int)LEX_TYPES.LEX_NTYPEEQUAL },
            new int[] { '<', '>', (int)LEX_TYPES.LEX_LEQUAL, (int)LEX_TYPES.LEX_GEQUAL },
            new int[] { (int)LEX_TYPES.LEX_LSHIFT, (int)LEX_TYPES.LEX_RSHIFT, (int)LEX_TYPES.LEX_RSHIFTUNSIGNED },
            new int[] { '+', '-' },
            new int[] { '*', '/', '%' }
        };

        /// <summary>
        /// Only these tokens after an operand make ParseAssignment build an Assign node; mOp keeps
        /// which one it was.
        /// </summary>
        static readonly int[] sAssignOps =
        {
            '=', (int)LEX_TYPES.LEX_PLUSEQUAL, (int)LEX_TYPES.LEX_MINUSEQUAL, (int)LEX_TYPES.LEX_ANDEQUAL,
            (int)LEX_TYPES.LEX_OREQUAL, (int)LEX_TYPES.LEX_XOREQUAL, (int)LEX_TYPES.LEX_LSHIFTEQUAL, (int)LEX_TYPES.LEX_RSHIFTEQUAL
        };

        /// <summary>
        /// mPos indexes mTokens and only moves forward.
        /// </summary>
        List<CScriptToken> mTokens;
        int mPos;
        /// <summary>
        /// mFunctionDepth counts enclosing function bodies; mLoopDepth counts enclosing loop bodies
        /// within the current function only.
        /// </summary>
        int mFunctionDepth;
        int mLoopDepth;

        /// <summary>
        /// The whole text is tokenised here, so lexer errors are thrown before any statement is
        /// parsed.
        /// </summary>
        CScriptParser(string text)
        {
            mTokens = CScriptLex.Tokenise(text);
        }

        /// <summary>
        /// Parses statements until the EOF token. A top-level return is rejected because
        /// mFunctionDepth is still 0.
        /// </summary>
        public static List<CScriptNode> ParseProgram(string program)
        {
            CScriptParser parser = new CScriptParser(program);
            List<CScriptNode> statements = new List<CScriptNode>();
            while (parser.Tok.mType != (int)LEX_TYPES.LEX_EOF)
            {
                statements.Add(parser.ParseStatement());
            }
            return statements;
        }

        // Reads "function Name(a, b)" or "function Object.name()": the dotted name parts and the parameters.
        public static void ParseNativeDescription(string description, List<string> nameParts, List<string> parameters)
        {
            // Example: "function A.b(x, y)" gives nameParts A and b and parameters x and y. The
            // Expect on LEX_EOF at the end rejects any trailing text.
            CScriptParser parser = new CScriptParser(description);
            parser.Expect((int)LEX_TYPES.LEX_R_FUNCTION);
            nameParts.Add(parser.Expect((int)LEX_TYPES.LEX_ID).mText);
            while (parser.Tok.mType == '.')
            {
                parser.mPos++;
                nameParts.Add(parser.Expect((int)LEX_TYPES.LEX_ID).mText);
            }
            parameters.AddRange(parser.ParseParameters());
            parser.Expect((int)LEX_TYPES.LEX_EOF);
        }

        CScriptToken Tok
        {
            // Relies on the trailing EOF token: a parse method meeting EOF either stops or throws,
            // so the index stays within the list.
            get { return mTokens[mPos]; }
        }

        /// <summary>
        /// Consumes the token only when it matches; this serves optional parts such as else, the
        /// '=' of a var, and list commas.
        /// </summary>
        bool Accept(int type)
        {
            if (Tok.mType == type)
            {
                mPos++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Consumes and returns a token of the required type, or throws TokenMismatchException
        /// naming the found and expected types.
        /// </summary>
        CScriptToken Expect(int type)
        {
            CScriptToken tok = Tok;
            if (tok.mType != type)
            {
                // A missing ';' or an early end belongs to the line of the token before it.
                int line = tok.mLine;
                // Example: given "x = 1" with "y = 2;" on the next line, the missing ';' is found
                // at y, but the error is reported on the line of the 1.
                if (mPos > 0 && (type == ';' || tok.mType == (int)LEX_TYPES.LEX_EOF))
                {
                    line = mTokens[mPos - 1].mLine;
                }
                throw CTinyJS.At(new TokenMismatchException(CScriptLex.TokenName(tok.mType), tok.mText, CScriptLex.TokenName(type)), line);
            }
            mPos++;
            return tok;
        }

        /// <summary>
        /// Chooses the statement form from its first token. Anything not starting with a listed
        /// keyword, '{' or ';' is an expression statement ending in ';'. Because '{' always opens a
        /// block here, an object literal cannot begin a statement.
        /// </summary>
        CScriptNode ParseStatement()
        {
            CScriptToken tok = Tok;
            CScriptNode node;
            switch (tok.mType)
            {
                case '{':
                    return ParseBlock();
                case ';':
                    mPos++;
                    return new CScriptNode(CScriptNodeKind.Empty, tok.mLine);
                case (int)LEX_TYPES.LEX_R_VAR:
                    node = ParseVar();
                    Expect(';');
                    return node;
                case (int)LEX_TYPES.LEX_R_FUNCTION:
                    mPos++;
                    node = new CScriptNode(CScriptNodeKind.FunctionDecl, tok.mLine);
                    node.mName = Expect((int)LEX_TYPES.LEX_ID).mText;
                    ParseFunctionRest(node);
                    return node;
                case (int)LEX_TYPES.LEX_R_IF:
                    mPos++;
                    node = new CScriptNode(CScriptNodeKind.If, tok.mLine);
                    node.mA = ParseCondition();
                    // An else after nested ifs binds to the innermost if, because the inner
                    // ParseStatement takes it first.
                    node.mB = ParseStatement();
                    if (Accept((int)LEX_TYPES.LEX_R_ELSE))
                    {
                        node.mC = ParseStatement();
                    }
                    return node;
                case (int)LEX_TYPES.LEX_R_WHILE:
                    mPos++;
                    node = new CScriptNode(CScriptNodeKind.While, tok.mLine);
                    node.mA = ParseCondition();
                    node.mB = ParseLoopBody();
                    return node;
                case (int)LEX_TYPES.LEX_R_DO:
                    mPos++;
                    // do-while uses the same slots as While, mB body and mA condition, though the
                    // body is read first here.
                    node = new CScriptNode(CScriptNodeKind.Do, tok.mLine);
                    node.mB = ParseLoopBody();
                    Expect((int)LEX_TYPES.LEX_R_WHILE);
                    node.mA = ParseCondition();
                    Expect(';');
                    return node;
                case (int)LEX_TYPES.LEX_R_FOR:
                    return ParseFor();
                case (int)LEX_TYPES.LEX_R_BREAK:
                case (int)LEX_TYPES.LEX_R_CONTINUE:
                    mPos++;
                    // A break or continue with no enclosing loop in the current function is an
                    // error reported on the keyword's line.
                    if (mLoopDepth == 0)
                    {
                        throw CTinyJS.At(new GenericParserException(tok.mText + " outside a loop"), tok.mLine);
                    }
                    Expect(';');
                    return new CScriptNode(tok.mType == (int)LEX_TYPES.LEX_R_BREAK ? CScriptNodeKind.Break : CScriptNodeKind.Continue, tok.mLine);
                case (int)LEX_TYPES.LEX_R_RETURN:
                    mPos++;
                    if (mFunctionDepth == 0)
                    {
                        throw CTinyJS.At(new GenericParserException("return outside a function"), tok.mLine);
                    }
                    node = new CScriptNode(CScriptNodeKind.Return, tok.mLine);
                    // A bare "return;" leaves mA null.
                    if (Tok.mType != ';')
                    {
                        node.mA = ParseExpression();
                    }
                    Expect(';');
                    return node;
                default:
                    node = new CScriptNode(CScriptNodeKind.Expression, tok.mLine);
                    node.mA = ParseExpression();
                    Expect(';');
                    return node;
            }
        }

        /// <summary>
        /// Consumes '{', the statements and then '}'. Reaching EOF first calls Expect('}') only to
        /// raise its mismatch error, which then carries the line of the last token before EOF.
        /// </summary>
        CScriptNode ParseBlock()
        {
            CScriptNode node = new CScriptNode(CScriptNodeKind.Block, Expect('{').mLine);
            node.mItems = new List<CScriptNode>();
            while (Tok.mType != '}')
            {
                if (Tok.mType == (int)LEX_TYPES.LEX_EOF)
                {
                    Expect('}');
                }
                node.mItems.Add(ParseStatement());
            }
            mPos++;
            return node;
        }

        // "var a = 1, b" : mNames holds the names, mItems the initialisers (null where there is none).
        CScriptNode ParseVar()
        {
            // Stops before the ';', which ParseStatement and ParseFor each expect themselves.
            CScriptNode node = new CScriptNode(CScriptNodeKind.Var, Expect((int)LEX_TYPES.LEX_R_VAR).mLine);
            node.mNames = new List<string>();
            node.mItems = new List<CScriptNode>();
            do
            {
                node.mNames.Add(Expect((int)LEX_TYPES.LEX_ID).mText);
                // Adding null where there is no '=' keeps mItems aligned with mNames index by
                // index.
                node.mItems.Add(Accept('=') ? ParseAssignment() : null);
            }
            while (Accept(','));
            return node;
        }

        CScriptNode ParseCondition()
        {
            Expect('(');
            CScriptNode condition = ParseExpression();
            Expect(')');
            return condition;
        }

        CScriptNode ParseLoopBody()
        {
            // The depth is raised only around the body; a function nested in the body starts its
            // own count (see ParseFunctionRest).
            mLoopDepth++;
            CScriptNode body = ParseStatement();
            mLoopDepth--;
            return body;
        }

        // mA init (a statement), mB condition, mC step (each may be null), mD body.
        CScriptNode ParseFor()
        {
            CScriptNode node = new CScriptNode(CScriptNodeKind.For, Expect((int)LEX_TYPES.LEX_R_FOR).mLine);
            Expect('(');
            if (Tok.mType == (int)LEX_TYPES.LEX_R_VAR)
            {
                // The var form stays a Var node; its ';' is consumed by the Expect below, which
                // both forms share.
                node.mA = ParseVar();
            }
            else if (Tok.mType != ';')
            {
                // An expression init is wrapped in an Expression node, so mA is a statement node
                // either way.
                node.mA = new CScriptNode(CScriptNodeKind.Expression, Tok.mLine);
                node.mA.mA = ParseExpression();
            }
            Expect(';');
            if (Tok.mType != ';')
            {
                node.mB = ParseExpression();
            }
            Expect(';');
            if (Tok.mType != ')')
            {
                node.mC = ParseExpression();
            }
            Expect(')');
            node.mD = ParseLoopBody();
            return node;
        }

        /// <summary>
        /// Reads "(a, b)". "()" gives an empty list, and a trailing comma fails because Expect then
        /// wants another name.
        /// </summary>
        List<string> ParseParameters()
        {
            List<string> parameters = new List<string>();
            Expect('(');
            if (Tok.mType != ')')
            {
                do
                {
                    parameters.Add(Expect((int)LEX_TYPES.LEX_ID).mText);
                }
                while (Accept(','));
            }
            Expect(')');
            return parameters;
        }

        // Parameters into mNames, the body block into mA.
        void ParseFunctionRest(CScriptNode node)
        {
            node.mNames = ParseParameters();
            // Loop depth is saved and cleared so that break or continue in the body cannot refer
            // to a loop outside the function. Both counters are put back after the body, so the
            // enclosing nesting comes back unchanged.
            int loopDepth = mLoopDepth;
            mLoopDepth = 0;
            mFunctionDepth++;
            node.mA = ParseBlock();
            mFunctionDepth--;
            mLoopDepth = loopDepth;
        }

        /// <summary>
        /// There is no comma operator: an expression is one assignment expression, so commas only
        /// separate list items.
        /// </summary>
        CScriptNode ParseExpression()
        {
            return ParseAssignment();
        }

        CScriptNode ParseAssignment()
        {
            CScriptNode left = ParseConditional();
            // Assignment is right-associative: "a = b = 1" parses as Assign(a, Assign(b, 1))
            // because the right side recurses into ParseAssignment.
            if (Array.IndexOf(sAssignOps, Tok.mType) >= 0)
            {
                CScriptToken op = Tok;
                // The target is checked before the operator is consumed, so the error carries the
                // operator's line.
                CheckAssignable(left, op);
                mPos++;
                CScriptNode node = new CScriptNode(CScriptNodeKind.Assign, op.mLine);
                node.mOp = op.mType;
                node.mA = left;
                node.mB = ParseAssignment();
                return node;
            }
            return left;
        }

        /// <summary>
        /// Only names, members (a.b) and indexes (a[i]) can be assigned or incremented; anything
        /// else throws IllegalOperationException.
        /// </summary>
        void CheckAssignable(CScriptNode target, CScriptToken op)
        {
            if (target.mKind != CScriptNodeKind.Ident && target.mKind != CScriptNodeKind.Member && target.mKind != CScriptNodeKind.Index)
            {
                throw CTinyJS.At(new IllegalOperationException("Cannot assign with " + op.mText + " to this expression"), op.mLine);
            }
        }

        CScriptNode ParseConditional()
        {
            // The condition is a full binary expression, while both branches go through
            // ParseAssignment. So "c ? x = 1 : y" holds the assignment inside the middle branch,
            // and "c ? a : b = 1" assigns within the last one.
            CScriptNode condition = ParseBinary(0);
            if (Tok.mType != '?')
            {
                return condition;
            }
            CScriptNode node = new CScriptNode(CScriptNodeKind.Conditional, Tok.mLine);
            mPos++;
            node.mA = condition;
            node.mB = ParseAssignment();
            Expect(':');
            node.mC = ParseAssignment();
            return node;
        }

        /// <summary>
        /// Parses one level of sBinaryLevels, reading each operand at the next tighter level and
        /// dropping to ParseUnary past the last level. The loop makes operators left-associative,
        /// so "8 - 3 - 2" builds Binary(-, Binary(-, 8, 3), 2), which is 3. In "1 + 2 * 3" the
        /// product is grouped first because '*' sits on a deeper level.
        /// </summary>
        CScriptNode ParseBinary(int level)
        {
            if (level == sBinaryLevels.Length)
            {
                return ParseUnary();
            }
            CScriptNode left = ParseBinary(level + 1);
            while (Array.IndexOf(sBinaryLevels[level], Tok.mType) >= 0)
            {
                CScriptNode node = new CScriptNode(level < 2 ? CScriptNodeKind.Logical : CScriptNodeKind.Binary, Tok.mLine);
                node.mOp = Tok.mType;
                mPos++;
                node.mA = left;
                node.mB = ParseBinary(level + 1);
                left = node;
            }
            return left;
        }

        /// <summary>
        /// Prefix operators nest right to left: "!-x" is Unary(!, Unary(-, x)). "--x" arrives as
        /// one LEX_MINUSMINUS token, so it becomes a PreIncrement and not two negations.
        /// </summary>
        CScriptNode ParseUnary()
        {
            CScriptToken tok = Tok;
            if (tok.mType == '!' || tok.mType == '-' || tok.mType == '+' || tok.mType == '~')
            {
                mPos++;
                CScriptNode node = new CScriptNode(CScriptNodeKind.Unary, tok.mLine);
                node.mOp = tok.mType;
                node.mA = ParseUnary();
                return node;
            }
            if (tok.mType == (int)LEX_TYPES.LEX_PLUSPLUS || tok.mType == (int)LEX_TYPES.LEX_MINUSMINUS)
            {
                mPos++;
                CScriptNode node = new CScriptNode(CScriptNodeKind.PreIncrement, tok.mLine);
                node.mOp = tok.mType;
                node.mA = ParseUnary();
                // The operand is checked after it is parsed, so "++5" or "++(a + b)" throws.
                CheckAssignable(node.mA, tok);
                return node;
            }
            return ParsePostfix();
        }

        /// <summary>
        /// Applies calls, member access and indexing left to right, with each new node's mA holding
        /// the chain so far. For example, "a.b(1)[0]" builds Index(Call(Member(a, b), [1]), 0).
        /// </summary>
        CScriptNode ParsePostfix()
        {
            CScriptNode node = ParsePrimary();
            while (true)
            {
                CScriptToken tok = Tok;
                CScriptNode next;
                if (tok.mType == '(')
                {
                    mPos++;
                    next = new CScriptNode(CScriptNodeKind.Call, tok.mLine);
                    next.mItems = new List<CScriptNode>();
                    if (Tok.mType != ')')
                    {
                        do
                        {
                            next.mItems.Add(ParseAssignment());
                        }
                        while (Accept(','));
                    }
                    Expect(')');
                }
                else if (tok.mType == '.')
                {
                    mPos++;
                    next = new CScriptNode(CScriptNodeKind.Member, tok.mLine);
                    next.mName = Expect((int)LEX_TYPES.LEX_ID).mText;
                }
                else if (tok.mType == '[')
                {
                    mPos++;
                    next = new CScriptNode(CScriptNodeKind.Index, tok.mLine);
                    next.mB = ParseExpression();
                    Expect(']');
                }
                else if (tok.mType == (int)LEX_TYPES.LEX_PLUSPLUS || tok.mType == (int)LEX_TYPES.LEX_MINUSMINUS)
                {
                    // A postfix ++ or -- ends the chain at once, so it applies to everything
                    // parsed before it, as in "a.b++".
                    CheckAssignable(node, tok);
                    mPos++;
                    next = new CScriptNode(CScriptNodeKind.PostIncrement, tok.mLine);
                    next.mOp = tok.mType;
                    next.mA = node;
                    return next;
                }
                else
                {
                    return node;
                }
                next.mA = node;
                node = next;
            }
        }

        CScriptNode ParsePrimary()
        {
            CScriptToken tok = Tok;
            // Literal is the default kind; the switch changes mKind, or replaces the node, for the
            // other forms. The token is consumed before the switch, so each case reads what
            // follows it.
            CScriptNode node = new CScriptNode(CScriptNodeKind.Literal, tok.mLine);
            mPos++;
            switch (tok.mType)
            {
                case (int)LEX_TYPES.LEX_INT:
                    // int.Parse does not fail here, because the lexer emits LEX_INT only for
                    // values in int range written in invariant form.
                    node.mValue = CScriptVar.FromInt(int.Parse(tok.mText, System.Globalization.CultureInfo.InvariantCulture));
                    return node;
                case (int)LEX_TYPES.LEX_FLOAT:
                    node.mValue = CScriptVar.FromDouble(double.Parse(tok.mText, System.Globalization.CultureInfo.InvariantCulture));
                    return node;
                case (int)LEX_TYPES.LEX_STR:
                    node.mValue = CScriptVar.FromString(tok.mText);
                    return node;
                case (int)LEX_TYPES.LEX_R_TRUE:
                    node.mValue = CScriptVar.FromBool(true);
                    return node;
                case (int)LEX_TYPES.LEX_R_FALSE:
                    node.mValue = CScriptVar.FromBool(false);
                    return node;
                case (int)LEX_TYPES.LEX_R_NULL:
                    node.mValue = CScriptVar.Null();
                    return node;
                case (int)LEX_TYPES.LEX_R_UNDEFINED:
                    node.mValue = CScriptVar.Undefined();
                    return node;
                case (int)LEX_TYPES.LEX_ID:
                    node.mKind = CScriptNodeKind.Ident;
                    node.mName = tok.mText;
                    return node;
                case '(':
                    // Parentheses add no node of their own, so "(a) = 1" still passes
                    // CheckAssignable as a plain Ident.
                    node = ParseExpression();
                    Expect(')');
                    return node;
                case (int)LEX_TYPES.LEX_R_FUNCTION:
                    node.mKind = CScriptNodeKind.Function;
                    // A function expression may be anonymous, in which case its mName is empty.
                    node.mName = Tok.mType == (int)LEX_TYPES.LEX_ID ? Expect((int)LEX_TYPES.LEX_ID).mText : string.Empty;
                    ParseFunctionRest(node);
                    return node;
                case '{':
                    // { key: value, ... }; keys in mNames, values in mItems.
                    node.mKind = CScriptNodeKind.ObjectLiteral;
                    node.mNames = new List<string>();
                    node.mItems = new List<CScriptNode>();
                    while (Tok.mType != '}')
                    {
                        int keyType = Tok.mType;
                        // Keys may be strings, integers or identifiers. For any other token the
                        // expected type is set to LEX_ID so that Expect reports a mismatch;
                        // keywords such as if are therefore not accepted as keys.
                        if (keyType != (int)LEX_TYPES.LEX_STR && keyType != (int)LEX_TYPES.LEX_INT)
                        {
                            keyType = (int)LEX_TYPES.LEX_ID;
                        }
                        node.mNames.Add(Expect(keyType).mText);
                        Expect(':');
                        node.mItems.Add(ParseAssignment());
                        // A comma followed by '}' ends the loop, so a trailing comma is allowed:
                        // "{a: 1,}" has one entry.
                        if (!Accept(','))
                        {
                            break;
                        }
                    }
                    Expect('}');
                    return node;
                case '[':
                    node.mKind = CScriptNodeKind.ArrayLiteral;
                    node.mItems = new List<CScriptNode>();
                    // "[]" gives no items and "[1, 2,]" gives two. An empty slot, as in "[1,,2]",
                    // fails in ParsePrimary.
                    while (Tok.mType != ']')
                    {
                        node.mItems.Add(ParseAssignment());
                        if (!Accept(','))
                        {
                            break;
                        }
                    }
                    Expect(']');
                    return node;
                default:
                    // Also reached when EOF arrives where an expression was needed.
                    throw CTinyJS.At(new GenericParserException("Unexpected token " + CScriptLex.TokenName(tok.mType) + " " + tok.mText), tok.mLine);
            }
        }
    }
}
