/*
 * Kinds of lexer token that TextReader switches on: braces, identifiers and literal value forms.
 */
namespace PELRAVIA
{
	using System;

	enum _TokenType
	{
		LCurly,
		RCurly,
		Identifier,
		String,
		Int,
		Int64,
		Double,
		Base64Blob,
		Guid,
		Sooid
	}
}
