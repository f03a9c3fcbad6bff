// Script interpreter for bot code: the engine that runs a program's syntax tree and calls the registered natives.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TinyJS_Script
{
    /// <summary>
    /// A tree-walking interpreter. execute parses a program into statement nodes, Execute runs
    /// statements, and Evaluate computes expressions. They share the scope stack, the pending
    /// return value and the loop counter held in the fields below.
    /// </summary>
    public class CTinyJS
    {
        // Base of every script error; mLineNumber is the 1-based line of the program where it happened.
        public class CScriptException : Exception
        {
            /// <summary>
            /// Stays 0 until set. At sets it where the error is raised, and Call fills it in for a
            /// native's exception that left it at 0.
            /// </summary>
            public int mLineNumber;

            public CScriptException()
            {
            }

            public CScriptException(string message)
            : base(message)
            {
            }

            public CScriptException(string message, Exception inner)
            : base(message, inner)
            {
            }
        }

        /// <summary>
        /// The outcome of running a statement. Anything other than Normal stops the enclosing block
        /// and travels upward until a loop or a call consumes it.
        /// </summary>
        enum Flow
        {
            Normal, Break, Continue, Return
        }

        // Counts the iterations of every loop in one execute, so nested loops are bounded too.
        const int MaxLoopIterations = 10000;
        /// <summary>
        /// Call refuses to push another scope once more than this many scopes are on the stack,
        /// counting the root.
        /// </summary>
        const int MaxCallDepth = 200;

        JavaScriptSettings mSettings;
        /// <summary>
        /// The global scope. Natives and their owner objects live here, and both Lookup and Store
        /// fall back to it.
        /// </summary>
        CScriptVar mRoot;
        // The root scope first, then the scope of each function call in progress.
        List<CScriptVar> mScopes = new List<CScriptVar>();
        /// <summary>
        /// A return statement sets this, and Call reads it once the body unwinds with Flow.Return.
        /// Call clears it before and after each user function.
        /// </summary>
        CScriptVar mReturnValue;
        /// <summary>
        /// Reset only at the start of execute, never per loop. The limit is therefore shared by all
        /// loops in a run, including loops inside called functions.
        /// </summary>
        int mLoopIterations;

        public CTinyJS(JavaScriptSettings settings)
        {
            mSettings = settings;
            mRoot = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_OBJECT);
            mScopes.Add(mRoot);
        }

        /// <summary>
        /// Returns the same exception it is given, so a throw site can attach the line in one
        /// expression: throw At(new X(...), line).
        /// </summary>
        internal static T At<T>(T exception, int line) where T : CScriptException
        {
            exception.mLineNumber = line;
            return exception;
        }

        public void execute(string program)
        {
            // The root scope persists between execute calls, so globals and natives from earlier
            // runs stay visible to later programs.
            List<CScriptNode> statements = CScriptParser.ParseProgram(program);
            mLoopIterations = 0;
            ExecuteBody(statements);
        }

        /// <summary>
        /// This overload passes no argument descriptors, so CheckArguments skips this native
        /// entirely.
        /// </summary>
        public void addNative(string funcDesc, JSCallback cb, ref object userdata)
        {
            addNative(funcDesc, cb, ref userdata, null);
        }

        // funcDesc is "function Name(a, b)"; a dotted name ("function Object.dump()") is stored as a
        // member of the named object, which is made in the root scope when missing.
        public void addNative(string funcDesc, JSCallback cb, ref object userdata, List<JSArgumentDescriptor> args)
        {
            List<string> nameParts = new List<string>();
            CScriptVar native = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_FUNCTION | (int)SCRIPTVAR_FLAGS.SCRIPTVAR_NATIVE);
            native.mParams = new List<string>();
            // Fills nameParts and the parameter names. The parts are then joined back with dots,
            // so "function Object.dump()" gives the name "Object.dump".
            CScriptParser.ParseNativeDescription(funcDesc, nameParts, native.mParams);
            native.mName = string.Join(".", nameParts);
            native.mCallback = cb;
            // The userdata reference is stored as given and handed back to the callback on every
            // call; the ref parameter is never written.
            native.mUserData = userdata;
            native.mDescriptors = args;

            // Walks every part except the last, creating missing intermediate objects and reusing
            // any existing child whatever its type. Registering a name that already exists
            // replaces the earlier value.
            CScriptVar owner = mRoot;
            for (int i = 0; i < nameParts.Count - 1; i++)
            {
                CScriptVar child = owner.FindChild(nameParts[i]);
                if (child == null)
                {
                    child = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_OBJECT);
                    owner.SetChild(nameParts[i], child);
                }
                owner = child;
            }
            owner.SetChild(nameParts[nameParts.Count - 1], native);
        }

        CScriptVar CurrentScope
        {
            // The top of the scope stack; this is the root when no user function is running.
            get { return mScopes[mScopes.Count - 1]; }
        }

        // Function declarations are made before the statements run, so a call may come first.
        Flow ExecuteBody(List<CScriptNode> statements)
        {
            foreach (CScriptNode statement in statements)
            {
                if (statement.mKind == CScriptNodeKind.FunctionDecl)
                {
                    // Execute later meets each declaration again and stores a fresh function
                    // object under the same name.
                    CurrentScope.SetChild(statement.mName, MakeFunction(statement));
                }
            }
            foreach (CScriptNode statement in statements)
            {
                // The first flow that is not Normal ends the body and is returned, so Break,
                // Continue and Return reach the caller.
                Flow flow = Execute(statement);
                if (flow != Flow.Normal)
                {
                    return flow;
                }
            }
            return Flow.Normal;
        }

        /// <summary>
        /// The body is node.mA, whose mItems Call runs as statements. No reference to the defining
        /// scope is kept, so a running function sees only its own call scope and the root.
        /// </summary>
        CScriptVar MakeFunction(CScriptNode node)
        {
            CScriptVar function = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_FUNCTION);
            function.mName = node.mName;
            function.mParams = node.mNames;
            function.mBody = node.mA;
            return function;
        }

        Flow Execute(CScriptNode node)
        {
            switch (node.mKind)
            {
                case CScriptNodeKind.Block:
                    foreach (CScriptNode statement in node.mItems)
                    {
                        Flow flow = Execute(statement);
                        if (flow != Flow.Normal)
                        {
                            return flow;
                        }
                    }
                    return Flow.Normal;
                case CScriptNodeKind.Var:
                    // Names and initializers are parallel lists. A null initializer leaves an
                    // existing variable alone, so "var x;" does not reset x. Declarations always
                    // go into the current scope.
                    for (int i = 0; i < node.mNames.Count; i++)
                    {
                        if (node.mItems[i] != null)
                        {
                            CurrentScope.SetChild(node.mNames[i], Evaluate(node.mItems[i]));
                        }
                        else if (CurrentScope.FindChild(node.mNames[i]) == null)
                        {
                            CurrentScope.SetChild(node.mNames[i], CScriptVar.Undefined());
                        }
                    }
                    return Flow.Normal;
                case CScriptNodeKind.FunctionDecl:
                    CurrentScope.SetChild(node.mName, MakeFunction(node));
                    return Flow.Normal;
                case CScriptNodeKind.If:
                    if (Evaluate(node.mA).GetBool())
                    {
                        return Execute(node.mB);
                    }
                    // mC is the else branch, null when there is none.
                    return node.mC != null ? Execute(node.mC) : Flow.Normal;
                case CScriptNodeKind.While:
                    return Loop(node, "while", null, node.mA, null, node.mB, false);
                case CScriptNodeKind.Do:
                    return Loop(node, "do", null, node.mA, null, node.mB, true);
                case CScriptNodeKind.For:
                    return Loop(node, "for", node.mA, node.mB, node.mC, node.mD, false);
                case CScriptNodeKind.Break:
                    return Flow.Break;
                case CScriptNodeKind.Continue:
                    return Flow.Continue;
                case CScriptNodeKind.Return:
                    mReturnValue = node.mA != null ? Evaluate(node.mA) : CScriptVar.Undefined();
                    return Flow.Return;
                case CScriptNodeKind.Expression:
                    Evaluate(node.mA);
                    return Flow.Normal;
                default:
                    return Flow.Normal;
            }
        }

        /// <summary>
        /// init runs once. A null condition loops until break, return or the iteration limit.
        /// bodyFirst gives do-while its first pass without testing the condition. Continue is not
        /// checked, so it falls through to the step like a normal pass.
        /// </summary>
        Flow Loop(CScriptNode node, string loopType, CScriptNode init, CScriptNode condition, CScriptNode step, CScriptNode body, bool bodyFirst)
        {
            if (init != null)
            {
                Execute(init);
            }
            while (bodyFirst || condition == null || Evaluate(condition).GetBool())
            {
                bodyFirst = false;
                // The counter rises before the body runs, so iteration 10001 within one execute
                // throws LoopException naming the loop kind, at the loop's line.
                if (++mLoopIterations > MaxLoopIterations)
                {
                    throw At(new LoopException(loopType), node.mLine);
                }
                Flow flow = Execute(body);
                if (flow == Flow.Break)
                {
                    break;
                }
                if (flow == Flow.Return)
                {
                    return flow;
                }
                if (step != null)
                {
                    Evaluate(step);
                }
            }
            return Flow.Normal;
        }

        /// <summary>
        /// Some results are shared rather than new: a literal returns the node's own value, and an
        /// identifier returns the variable's stored object.
        /// </summary>
        CScriptVar Evaluate(CScriptNode node)
        {
            CScriptVar value;
            switch (node.mKind)
            {
                case CScriptNodeKind.Literal:
                    return node.mValue;
                case CScriptNodeKind.Ident:
                    value = Lookup(node.mName);
                    // An unknown name reads as a fresh undefined value; Lookup itself does not add
                    // the name anywhere.
                    return value ?? CScriptVar.Undefined();
                case CScriptNodeKind.Function:
                    return MakeFunction(node);
                case CScriptNodeKind.ObjectLiteral:
                    value = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_OBJECT);
                    for (int i = 0; i < node.mItems.Count; i++)
                    {
                        value.SetChild(node.mNames[i], Evaluate(node.mItems[i]));
                    }
                    return value;
                case CScriptNodeKind.ArrayLiteral:
                    value = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_ARRAY);
                    for (int i = 0; i < node.mItems.Count; i++)
                    {
                        value.SetChild(i.ToString(CultureInfo.InvariantCulture), Evaluate(node.mItems[i]));
                    }
                    return value;
                case CScriptNodeKind.Member:
                    return GetMember(Evaluate(node.mA), node.mName, node.mLine);
                case CScriptNodeKind.Index:
                    value = Evaluate(node.mA);
                    // The index is converted to its string form, so a[1] and a["1"] reach the same
                    // child, and a double index 1.5 looks up "1.5".
                    return GetMember(value, Evaluate(node.mB).getString(), node.mLine);
                case CScriptNodeKind.Call:
                    return Call(node);
                case CScriptNodeKind.Unary:
                    return Unary(node.mOp, Evaluate(node.mA), node.mLine);
                case CScriptNodeKind.PreIncrement:
                case CScriptNodeKind.PostIncrement:
                    value = Evaluate(node.mA);
                    // Unary with the ++ or -- token falls to its default branch, which only
                    // converts a number or string to a number; then 1 is added or subtracted. If x
                    // holds the string "4", x++ stores the int 5 and returns the original string
                    // value. A non-value operand throws inside Unary.
                    CScriptVar changed = Binary(node.mOp == (int)LEX_TYPES.LEX_PLUSPLUS ? '+' : '-', Unary(node.mOp, value, node.mLine), CScriptVar.FromInt(1), node.mLine);
                    Store(node.mA, changed);
                    return node.mKind == CScriptNodeKind.PreIncrement ? changed : value;
                case CScriptNodeKind.Binary:
                    value = Evaluate(node.mA);
                    return Binary(node.mOp, value, Evaluate(node.mB), node.mLine);
                case CScriptNodeKind.Logical:
                    value = Evaluate(node.mA);
                    // Short-circuit rule: for || a truthy left side is returned as is, and for &&
                    // a falsy one is. Otherwise the right side's value is the result. So 0 || "a"
                    // gives "a", and 0 && f() gives 0 without calling f.
                    if (value.GetBool() == (node.mOp == (int)LEX_TYPES.LEX_OROR))
                    {
                        return value;
                    }
                    return Evaluate(node.mB);
                case CScriptNodeKind.Assign:
                    if (node.mOp == '=')
                    {
                        value = Evaluate(node.mB);
                    }
                    else
                    {
                        // A compound form reads the target first, then evaluates the right side,
                        // then stores the combined value. Store evaluates the target's owner and
                        // index expressions again.
                        value = Evaluate(node.mA);
                        value = Binary(CompoundOperator(node.mOp), value, Evaluate(node.mB), node.mLine);
                    }
                    Store(node.mA, value);
                    return value;
                case CScriptNodeKind.Conditional:
                    return Evaluate(node.mA).GetBool() ? Evaluate(node.mB) : Evaluate(node.mC);
                default:
                    throw At(new GenericParserException("Unexpected expression"), node.mLine);
            }
        }

        /// <summary>
        /// Maps a compound-assignment token to its binary operator. Any token not listed, including
        /// &gt;&gt;=, maps to LEX_RSHIFT.
        /// </summary>
        static int CompoundOperator(int op)
        {
            switch (op)
            {
                case (int)LEX_TYPES.LEX_PLUSEQUAL: return '+';
                case (int)LEX_TYPES.LEX_MINUSEQUAL: return '-';
                case (int)LEX_TYPES.LEX_ANDEQUAL: return '&';
                case (int)LEX_TYPES.LEX_OREQUAL: return '|';
                case (int)LEX_TYPES.LEX_XOREQUAL: return '^';
                case (int)LEX_TYPES.LEX_LSHIFTEQUAL: return (int)LEX_TYPES.LEX_LSHIFT;
                default: return (int)LEX_TYPES.LEX_RSHIFT;
            }
        }

        // The innermost scope holding the name, else the root; null when neither has it.
        CScriptVar Lookup(string name)
        {
            // Only the current scope and the root are searched; scopes of outer calls are not.
            return CurrentScope.FindChild(name) ?? mRoot.FindChild(name);
        }

        CScriptVar GetMember(CScriptVar owner, string name, int line)
        {
            // Reading any member of undefined or null throws, naming the member and the owner's
            // text.
            if (owner.IsUndefined || owner.IsNull)
            {
                throw At(new IllegalOperationException("Cannot read " + name + " of " + owner.getString()), line);
            }
            // length is computed, not stored: arrays use ArrayLength and strings their character
            // count. Other members of a string read as undefined, because a string has no
            // children.
            if (name == "length" && (owner.IsArray || owner.IsString))
            {
                return CScriptVar.FromInt(owner.IsArray ? owner.ArrayLength() : owner.mString.Length);
            }
            return owner.FindChild(name) ?? CScriptVar.Undefined();
        }

        void Store(CScriptNode target, CScriptVar value)
        {
            if (target.mKind == CScriptNodeKind.Ident)
            {
                // A name is written into the current scope only if that scope already holds it;
                // otherwise it goes to the root. So assigning an undeclared name inside a function
                // creates a global.
                CScriptVar scope = CurrentScope.FindChild(target.mName) != null ? CurrentScope : mRoot;
                scope.SetChild(target.mName, value);
                return;
            }
            // For a member or index target, the owner is evaluated and the key is the member name
            // or the index's string form. Only objects and arrays accept the store.
            CScriptVar owner = Evaluate(target.mA);
            string name = target.mKind == CScriptNodeKind.Member ? target.mName : Evaluate(target.mB).getString();
            if (!owner.IsObject && !owner.IsArray)
            {
                throw At(new IllegalOperationException("Cannot set " + name + " on " + CScriptVar.TypeName(owner.mFlags)), target.mLine);
            }
            owner.SetChild(name, value);
        }

        /// <summary>
        /// Builds names for error messages: a.b.c gives "a.b.c", and any link that is not an
        /// identifier or member access reads "function".
        /// </summary>
        static string CalleeName(CScriptNode callee)
        {
            if (callee.mKind == CScriptNodeKind.Ident)
            {
                return callee.mName;
            }
            if (callee.mKind == CScriptNodeKind.Member)
            {
                return CalleeName(callee.mA) + "." + callee.mName;
            }
            return "function";
        }

        CScriptVar Call(CScriptNode node)
        {
            CScriptNode callee = node.mA;
            CScriptVar self = null;
            CScriptVar function;
            // For a method call, the owner is kept as self and later bound to "this" in the call
            // scope.
            if (callee.mKind == CScriptNodeKind.Member)
            {
                self = Evaluate(callee.mA);
                function = GetMember(self, callee.mName, node.mLine);
            }
            else
            {
                function = Evaluate(callee);
            }
            if (!function.IsFunction)
            {
                throw At(new UnrecognisedFunctionException(CalleeName(callee)), node.mLine);
            }

            // All arguments are evaluated left to right before the scope is built. Extra arguments
            // beyond the parameter list are dropped, and missing ones become undefined, so f(a, b)
            // called as f(1) gets a=1 and b undefined.
            List<CScriptVar> args = new List<CScriptVar>();
            foreach (CScriptNode arg in node.mItems)
            {
                args.Add(Evaluate(arg));
            }
            CScriptVar scope = new CScriptVar((int)SCRIPTVAR_FLAGS.SCRIPTVAR_OBJECT);
            for (int i = 0; i < function.mParams.Count; i++)
            {
                scope.SetChild(function.mParams[i], i < args.Count ? args[i] : CScriptVar.Undefined());
            }
            if (self != null)
            {
                scope.SetChild("this", self);
            }

            // The callback gets the call scope and reads arguments from it, for example with
            // getParameter. Call returns undefined for every native call, and no scope is pushed
            // for it.
            if (function.IsNative)
            {
                CheckArguments(function, args, node.mLine);
                try
                {
                    function.mCallback(scope, function.mUserData);
                }
                catch (CScriptException e)
                {
                    // A script exception raised inside the callback without a line gets the call's
                    // line, then is rethrown as the same object.
                    if (e.mLineNumber == 0)
                    {
                        e.mLineNumber = node.mLine;
                    }
                    throw;
                }
                return CScriptVar.Undefined();
            }

            // The depth check applies only to user functions, because natives never push a scope.
            if (mScopes.Count > MaxCallDepth)
            {
                throw At(new IllegalOperationException("Too many nested calls of " + function.mName), node.mLine);
            }
            mScopes.Add(scope);
            // Cleared so a body that ends without a return cannot pick up a value left over from
            // an earlier call.
            mReturnValue = null;
            try
            {
                Flow flow = ExecuteBody(function.mBody.mItems);
                // Break or Continue escaping the body end the call like normal completion, and the
                // result is undefined.
                CScriptVar result = flow == Flow.Return ? mReturnValue : null;
                return result ?? CScriptVar.Undefined();
            }
            finally
            {
                // Runs even when the body throws, so the scope stack stays balanced and no return
                // value leaks into the caller.
                mScopes.RemoveAt(mScopes.Count - 1);
                mReturnValue = null;
            }
        }

        // Descriptor i checks argument i: its type against mExpectedFlags, then the limits that are switched on.
        void CheckArguments(CScriptVar function, List<CScriptVar> args, int line)
        {
            // Natives without descriptors are not checked at all, and arguments beyond the
            // descriptor list are never checked.
            if (function.mDescriptors == null)
            {
                return;
            }
            for (int i = 0; i < function.mDescriptors.Count; i++)
            {
                JSArgumentDescriptor descriptor = function.mDescriptors[i];
                CScriptVar arg = i < args.Count ? args[i] : CScriptVar.Undefined();
                // An mExpectedFlags of 0 accepts any type; otherwise at least one bit of the
                // argument must match. A missing argument is undefined, has no bits, and fails any
                // nonzero expectation. The error gets the descriptor count, the 1-based position
                // and the expected type names.
                if (descriptor.mExpectedFlags != 0 && (arg.mFlags & descriptor.mExpectedFlags) == 0)
                {
                    throw At(new ParameterTypeException(function.mName, function.mDescriptors.Count, i + 1, CScriptVar.TypeName(descriptor.mExpectedFlags)), line);
                }
                if (!descriptor.mUseUpperLimit && !descriptor.mUseLowerLimit)
                {
                    continue;
                }
                // Limits need a number, so ToNumber may throw here for an object or an unparsable
                // string. Both bounds are inclusive: a value equal to a limit passes.
                CScriptVar number = ToNumber(arg, line);
                double value = number.IsInt ? number.mInt : number.mDouble;
                if (descriptor.mUseUpperLimit && value > descriptor.mUpperLimit)
                {
                    throw At(new ParamTooLargeException(function.mName, i + 1), line);
                }
                if (descriptor.mUseLowerLimit && value < descriptor.mLowerLimit)
                {
                    throw At(new NegativeParamException(function.mName, i + 1), line);
                }
            }
        }

        // An int or double for arithmetic: null is 0, a string must parse as a number.
        static CScriptVar ToNumber(CScriptVar v, int line)
        {
            if (v.IsInt || v.IsDouble)
            {
                // Ints and doubles are returned as the same instance, not a copy.
                return v;
            }
            if (v.IsNull)
            {
                return CScriptVar.FromInt(0);
            }
            // Only strings can parse; for other types the text serves only the error message.
            // Examples: " 12 " gives int 12, "1.5" gives a double, "" gives 0, "abc" throws, and
            // an object throws with "[object Object]".
            string text = v.IsString ? v.mString.Trim() : v.getString();
            int whole;
            double real;
            if (v.IsString && text.Length == 0)
            {
                return CScriptVar.FromInt(0);
            }
            // The int parse runs first, so "7" stays an int. "3000000000" overflows int and falls
            // through to the double parse.
            if (v.IsString && int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
            {
                return CScriptVar.FromInt(whole);
            }
            if (v.IsString && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
            {
                return CScriptVar.FromDouble(real);
            }
            throw At(new NumberParsingException(text, "\"" + text + "\" is not a number"), line);
        }

        /// <summary>
        /// Results in int range stay ints, and others widen to double: int.MaxValue + 1 computed in
        /// long becomes the double 2147483648.
        /// </summary>
        static CScriptVar FromLong(long value)
        {
            if (value >= int.MinValue && value <= int.MaxValue)
            {
                return CScriptVar.FromInt((int)value);
            }
            return CScriptVar.FromDouble(value);
        }

        static bool IsValueType(CScriptVar v)
        {
            return v.IsNumeric || v.IsString;
        }

        /// <summary>
        /// '!' accepts any value. Other operators need a number or string, which is converted
        /// first. '-' negates in long, so negating int.MinValue yields a double. '~' complements
        /// the int, truncating a double by cast. Any other operator returns the number unchanged.
        /// </summary>
        static CScriptVar Unary(int op, CScriptVar v, int line)
        {
            if (op == '!')
            {
                return CScriptVar.FromBool(!v.GetBool());
            }
            if (!IsValueType(v))
            {
                throw At(new UnsupportedOperationException(CScriptLex.OperatorText(op), CScriptVar.TypeName(v.mFlags)), line);
            }
            CScriptVar n = ToNumber(v, line);
            switch (op)
            {
                case '-':
                    return n.IsInt ? FromLong(-(long)n.mInt) : CScriptVar.FromDouble(-n.mDouble);
                case '~':
                    return CScriptVar.FromInt(~(n.IsInt ? n.mInt : (int)n.mDouble));
                default:
                    return n;
            }
        }

        /// <summary>
        /// Undefined and null equal each other and nothing else. Objects, arrays and functions
        /// compare by reference, and two strings by text. Otherwise both sides become numbers:
        /// "1.0" == 1 is true, and "a" == 1 is false instead of throwing.
        /// </summary>
        static bool LooseEquals(CScriptVar a, CScriptVar b, int line)
        {
            bool aEmpty = a.IsUndefined || a.IsNull;
            bool bEmpty = b.IsUndefined || b.IsNull;
            if (aEmpty || bEmpty)
            {
                return aEmpty && bEmpty;
            }
            if (!IsValueType(a) || !IsValueType(b))
            {
                return ReferenceEquals(a, b);
            }
            if (a.IsString && b.IsString)
            {
                return a.mString == b.mString;
            }
            try
            {
                return NumberEquals(ToNumber(a, line), ToNumber(b, line));
            }
            catch (NumberParsingException)
            {
                return false;
            }
        }

        static bool StrictEquals(CScriptVar a, CScriptVar b)
        {
            // Int and double count as the same type here, so 1 === 1.0 is true.
            bool aNumber = a.IsInt || a.IsDouble;
            bool bNumber = b.IsInt || b.IsDouble;
            if (aNumber && bNumber)
            {
                return NumberEquals(a, b);
            }
            // Otherwise the VARTYPEMASK bits must match exactly. Strings then compare by text,
            // undefined and null equal themselves, and everything else compares by reference.
            int aType = a.mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_VARTYPEMASK;
            if (aType != (b.mFlags & (int)SCRIPTVAR_FLAGS.SCRIPTVAR_VARTYPEMASK))
            {
                return false;
            }
            if (a.IsString)
            {
                return a.mString == b.mString;
            }
            return aType == 0 || a.IsNull || ReferenceEquals(a, b);
        }

        static bool NumberEquals(CScriptVar a, CScriptVar b)
        {
            if (a.IsInt && b.IsInt)
            {
                return a.mInt == b.mInt;
            }
            // A mixed int and double pair is compared as doubles.
            return (a.IsInt ? a.mInt : a.mDouble) == (b.IsInt ? b.mInt : b.mDouble);
        }

        static CScriptVar Binary(int op, CScriptVar a, CScriptVar b, int line)
        {
            switch (op)
            {
                case (int)LEX_TYPES.LEX_EQUAL:
                    return CScriptVar.FromBool(LooseEquals(a, b, line));
                case (int)LEX_TYPES.LEX_NEQUAL:
                    return CScriptVar.FromBool(!LooseEquals(a, b, line));
                case (int)LEX_TYPES.LEX_TYPEEQUAL:
                    return CScriptVar.FromBool(StrictEquals(a, b));
                case (int)LEX_TYPES.LEX_NTYPEEQUAL:
                    return CScriptVar.FromBool(!StrictEquals(a, b));
            }
            // Apart from the equality operators, both operands must be numbers or strings. The
            // error names the type of a unless a is a value type, in which case it names b.
            if (!IsValueType(a) || !IsValueType(b))
            {
                CScriptVar wrong = IsValueType(a) ? b : a;
                throw At(new UnsupportedOperationException(CScriptLex.OperatorText(op), CScriptVar.TypeName(wrong.mFlags)), line);
            }
            // '+' with any string operand concatenates: 1 + "2" gives "12".
            if (op == '+' && (a.IsString || b.IsString))
            {
                return CScriptVar.FromString(a.getString() + b.getString());
            }
            // Two strings compare ordinally by character code. A string compared with a number is
            // converted to a number, so "10" < 9 is false.
            if (a.IsString && b.IsString && (op == '<' || op == '>' || op == (int)LEX_TYPES.LEX_LEQUAL || op == (int)LEX_TYPES.LEX_GEQUAL))
            {
                return Compare(op, string.CompareOrdinal(a.mString, b.mString), 0);
            }
            a = ToNumber(a, line);
            b = ToNumber(b, line);
            if (a.IsInt && b.IsInt)
            {
                // Int arithmetic runs in long so it cannot wrap, and FromLong narrows the result
                // back when it fits.
                long x = a.mInt;
                long y = b.mInt;
                switch (op)
                {
                    case '+': return FromLong(x + y);
                    case '-': return FromLong(x - y);
                    case '*': return FromLong(x * y);
                    case '/':
                        // Division stays an int only when it is exact: 6/3 gives int 2, 7/2 gives
                        // 3.5, and a divisor of 0 gives Infinity, -Infinity or NaN as a double.
                        if (y != 0 && x % y == 0)
                        {
                            return FromLong(x / y);
                        }
                        return CScriptVar.FromDouble((double)x / y);
                    case '%':
                        // An int remainder by 0 gives NaN.
                        return y != 0 ? FromLong(x % y) : CScriptVar.FromDouble(double.NaN);
                    default:
                        // IntegerOperator handles the bitwise and shift operators; for comparisons
                        // it returns null, and Compare takes over.
                        return IntegerOperator(op, a.mInt, b.mInt, line) ?? Compare(op, x, y);
                }
            }
            double p = a.IsInt ? a.mInt : a.mDouble;
            double q = b.IsInt ? b.mInt : b.mDouble;
            switch (op)
            {
                case '+': return CScriptVar.FromDouble(p + q);
                case '-': return CScriptVar.FromDouble(p - q);
                case '*': return CScriptVar.FromDouble(p * q);
                case '/': return CScriptVar.FromDouble(p / q);
                case '%': return CScriptVar.FromDouble(p % q);
                default:
                    // For bitwise operators, doubles are truncated by the int cast, so 5.9 | 0
                    // gives 5.
                    return IntegerOperator(op, (int)p, (int)q, line) ?? Compare(op, p, q);
            }
        }

        // Bitwise and shift operators work on ints; null for any other operator.
        static CScriptVar IntegerOperator(int op, int x, int y, int line)
        {
            switch (op)
            {
                case '&': return CScriptVar.FromInt(x & y);
                case '|': return CScriptVar.FromInt(x | y);
                case '^': return CScriptVar.FromInt(x ^ y);
                // Shift counts are masked to 5 bits, so 1 << 33 gives 2.
                case (int)LEX_TYPES.LEX_LSHIFT: return CScriptVar.FromInt(x << (y & 31));
                case (int)LEX_TYPES.LEX_RSHIFT: return CScriptVar.FromInt(x >> (y & 31));
                // Unsigned shift reinterprets x as uint, and the result may exceed int range: -1
                // >>> 0 gives 4294967295 as a double.
                case (int)LEX_TYPES.LEX_RSHIFTUNSIGNED: return FromLong((uint)x >> (y & 31));
                case '<':
                case '>':
                case (int)LEX_TYPES.LEX_LEQUAL:
                case (int)LEX_TYPES.LEX_GEQUAL:
                    return null;
                default:
                    throw At(new UnsupportedOperationException(CScriptLex.OperatorText(op), "Number"), line);
            }
        }

        /// <summary>
        /// The default branch covers LEX_GEQUAL. Any comparison involving NaN is false.
        /// </summary>
        static CScriptVar Compare(int op, double x, double y)
        {
            switch (op)
            {
                case '<': return CScriptVar.FromBool(x < y);
                case '>': return CScriptVar.FromBool(x > y);
                case (int)LEX_TYPES.LEX_LEQUAL: return CScriptVar.FromBool(x <= y);
                default: return CScriptVar.FromBool(x >= y);
            }
        }
    }
}
