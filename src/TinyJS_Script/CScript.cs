/*
 * Declares the script engine's value-type flags, the lexer's token codes and the callback delegate
 * for native functions. The flags are single bits with two combined masks, and the token codes use
 * 0 for end of input, start named tokens at 256 and enclose the reserved words between two marker
 * values.
 */
namespace TinyJS_Script
{
	using System;
	
	//! enum for script var type
	public enum SCRIPTVAR_FLAGS
	{
		SCRIPTVAR_UNDEFINED = 0,
		SCRIPTVAR_FUNCTION  = 1,
		SCRIPTVAR_OBJECT    = 2,
		SCRIPTVAR_ARRAY     = 4,
		SCRIPTVAR_DOUBLE    = 8,
		SCRIPTVAR_INTEGER   = 16,
		SCRIPTVAR_STRING    = 32,
		SCRIPTVAR_NULL      = 64,
		SCRIPTVAR_NATIVE    = 128,
		/// <summary>
		/// NUMERICMASK is 64|8|16 = 88, so null counts as numeric along with double and integer;
		/// VARTYPEMASK is 127, covering every type bit except NATIVE at 128.
		/// </summary>
		SCRIPTVAR_NUMERICMASK = SCRIPTVAR_NULL |
			SCRIPTVAR_DOUBLE |
			SCRIPTVAR_INTEGER,
		SCRIPTVAR_VARTYPEMASK = 64 |
			32 |
			16 |
			8 |
			4 |
			2 |
			1
	};
	
	//! enum for token type
	enum LEX_TYPES
	{
		LEX_EOF = 0,
		/// <summary>
		/// Named tokens begin at 256, so no named code uses the values 1 to 255.
		/// </summary>
		LEX_ID = 256,
		LEX_INT,
		LEX_FLOAT,
		LEX_STR,
		
		LEX_EQUAL,
		LEX_TYPEEQUAL,
		LEX_NEQUAL,
		LEX_NTYPEEQUAL,
		LEX_LEQUAL,
		LEX_LSHIFT,
		LEX_LSHIFTEQUAL,
		LEX_GEQUAL,
		LEX_RSHIFT,
		LEX_RSHIFTUNSIGNED,
		LEX_RSHIFTEQUAL,
		LEX_PLUSEQUAL,
		LEX_MINUSEQUAL,
		LEX_PLUSPLUS,
		LEX_MINUSMINUS,
		LEX_ANDEQUAL,
		LEX_ANDAND,
		LEX_OREQUAL,
		LEX_OROR,
		LEX_XOREQUAL,
		// reserved words
		LEX_R_LIST_START,
		
		/// <summary>
		/// LEX_R_IF equals LEX_R_LIST_START, so the reserved words run from LEX_R_LIST_START
		/// inclusive up to LEX_R_LIST_END exclusive.
		/// </summary>
		LEX_R_IF = LEX_R_LIST_START,
        LEX_R_ELSE, LEX_R_DO, LEX_R_WHILE, LEX_R_FOR,
		LEX_R_BREAK, LEX_R_CONTINUE, LEX_R_FUNCTION, LEX_R_RETURN,
		LEX_R_VAR, LEX_R_TRUE, LEX_R_FALSE, LEX_R_NULL, LEX_R_UNDEFINED,
		LEX_R_NEW,
		
		LEX_R_LIST_END /* always the last entry */
	
	}
	
	//! JSCallback delegate declaration
	public delegate void JSCallback(CScriptVar variable, Object userdata);
}
