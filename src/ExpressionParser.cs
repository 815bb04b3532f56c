/*
 * Evaluates a boolean formula string made of true/false literals, parentheses, ! (not), & (and)
 * and | (or). Tokenize turns the text into tokens. Public Parse checks that parentheses balance,
 * then repeatedly calls the recursive Parse(list, offset), which collapses each parenthesised run
 * in place through Parse(list, offset, length) until one value token remains. Errors are logged in
 * German and return false, so false can also mean a failed parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionParser : MonoBehaviour
{
	private enum TokenType
	{
		Value,
		Open,
		Close,
		Not,
		And,
		Or
	}

	private class Token
	{
		public TokenType type;

		public string value;

		public Token(TokenType pType, string pValue)
		{
			this.type = pType;
			this.value = pValue;
		}
	}

	public bool Parse(string input)
	{
		List<ExpressionParser.Token> list = this.Tokenize(input);
		// Only the totals are compared, not the order, so ")(" passes this check with depth 0.
		int depth = 0;
		foreach (ExpressionParser.Token current in list)
		{
			if (current.type == ExpressionParser.TokenType.Open)
			{
				depth++;
			}
			if (current.type == ExpressionParser.TokenType.Close)
			{
				depth--;
			}
		}
		if (depth > 0)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Öffnende Klammer ohne schließende Klammer");
			return false;
		}
		if (depth < 0)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Schließende Klammer zu viel");
			return false;
		}
		int count = list.Count;
		// Every pass must shorten the list. A pass that removes nothing is an error, which also
		// keeps this loop from running forever.
		while (count > 1)
		{
			this.Parse(list, 0);
			if (list.Count >= count)
			{
				UnityEngine.Debug.LogError("ExpressionParserError: Parsing nicht erfolgreich: Operation vergessen?");
				return false;
			}
			count = list.Count;
		}
		if (count != 1 || list[0].type != ExpressionParser.TokenType.Value)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Parsing nicht erfolgreich: Operation vergessen?");
			return false;
		}
		bool result = false;
		// Values produced by reduction come from bool.ToString ("True"/"False"), which TryParse
		// reads back, ignoring case.
		bool parsed = bool.TryParse(list[0].value, out result);
		if (!parsed)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Konnte nicht in bool umwandeln");
			return false;
		}
		return result;
	}

	/// <summary>
	/// Drops a leading "(" and scans forward. A nested "(" recurses, and a ")" reduces the run
	/// before it to one token and removes the ")". For "( true &amp; false )" at offset 0: "(" is
	/// removed, the run true &amp; false reduces to False, the ")" is removed, and [False] is left.
	/// Without a ")", the run up to the end of the list is reduced.
	/// </summary>
	private void Parse(List<ExpressionParser.Token> formula, int offset)
	{
		if (formula[offset].type == ExpressionParser.TokenType.Open)
		{
			formula.RemoveAt(offset);
		}
		int start = offset;
		int runLength = 0;
		bool closed = false;
		while (start + runLength < formula.Count)
		{
			ExpressionParser.Token token = formula[start + runLength];
			if (token.type == ExpressionParser.TokenType.Open)
			{
				// The recursion replaces the group at this index with its result, so the loop
				// reads this index again instead of advancing.
				this.Parse(formula, start + runLength);
			}
			else if (token.type == ExpressionParser.TokenType.Close)
			{
				if (runLength == 0)
				{
					UnityEngine.Debug.LogError("ExpressionParserError: Fehlende Ausdrücke, zB leere Klammer");
					return;
				}
				this.Parse(formula, start, runLength);
				formula.RemoveAt(start + 1);
				start++;
				runLength = 0;
				if (token.type == ExpressionParser.TokenType.Close)
				{
					closed = true;
					break;
				}
			}
			else
			{
				runLength++;
			}
		}
		if (!closed && start + runLength == formula.Count)
		{
			this.Parse(formula, start, runLength);
			start++;
			runLength = 0;
		}
	}

	/// <summary>
	/// First applies ! from right to left, only where the token before is not a value, so "!!true"
	/// becomes "!False" and then "True". It then folds And (priority 2) before Or (priority 1).
	/// "true | false &amp; false" reduces &amp; to False, then | to True.
	/// </summary>
	private void Parse(List<ExpressionParser.Token> formula, int offset, int length)
	{
		// Starts at the second-to-last token, because a ! in the last place has no operand.
		for (int i = offset + length - 2; i >= offset; i--)
		{
			ExpressionParser.Token token = formula[i];
			if (token.type == ExpressionParser.TokenType.Not)
			{
				UnityEngine.Debug.Log("Recognizing a NOT operator");
				if (i == offset || formula[i - 1].type != ExpressionParser.TokenType.Value)
				{
					ExpressionParser.Token operand = formula[i + 1];
					bool result = false;
					bool parsed = bool.TryParse(operand.value, out result);
					if (!parsed)
					{
						UnityEngine.Debug.LogError("ExpressionParserError: Argument konnte nicht in bool umgewandelt werden");
						return;
					}
					result = !result;
					formula.RemoveAt(i + 1);
					formula[i] = new ExpressionParser.Token(ExpressionParser.TokenType.Value, result.ToString());
					// length counts the tokens left in this run, so each removal shrinks it.
					length--;
				}
			}
		}
		while (length > 1)
		{
			int lengthBefore = length;
			int highestPriority = int.MinValue;
			for (int j = offset; j < offset + length; j++)
			{
				ExpressionParser.Token op = formula[j];
				if (op.type == ExpressionParser.TokenType.And || op.type == ExpressionParser.TokenType.Or)
				{
					highestPriority = Mathf.Max(highestPriority, this.Priority(op.type));
				}
			}
			for (int k = offset + 1; k < offset + length - 1; k++)
			{
				ExpressionParser.Token op = formula[k];
				if (op.type == ExpressionParser.TokenType.And || op.type == ExpressionParser.TokenType.Or)
				{
					if (this.Priority(op.type) == highestPriority)
					{
						ExpressionParser.Token left = formula[k - 1];
						ExpressionParser.Token right = formula[k + 1];
						if (left.type != ExpressionParser.TokenType.Value)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Linker Operand ist kein Wert");
							return;
						}
						if (right.type != ExpressionParser.TokenType.Value)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Rechter Operand ist kein Wert");
							return;
						}
						bool value = false;
						bool leftValue = false;
						bool rightValue = false;
						bool parsed = bool.TryParse(left.value, out leftValue);
						if (!parsed)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Argument konnte nicht in bool umgewandelt werden");
							return;
						}
						parsed = bool.TryParse(right.value, out rightValue);
						if (!parsed)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Argument konnte nicht in bool umgewandelt werden");
							return;
						}
						if (op.type == ExpressionParser.TokenType.And)
						{
							value = (leftValue && rightValue);
						}
						else if (op.type == ExpressionParser.TokenType.Or)
						{
							value = (leftValue || rightValue);
						}
						formula[k] = new ExpressionParser.Token(ExpressionParser.TokenType.Value, value.ToString());
						formula.RemoveAt(k + 1);
						formula.RemoveAt(k - 1);
						// The result now sits at k-1. Stepping back means the loop's k++ lands on
						// the next operator, so "a & b & c" folds from left to right.
						k--;
						length -= 2;
					}
				}
			}
			// A pass with no reduction means the run holds no usable operator, so the method gives
			// up instead of looping.
			if (length == lengthBefore)
			{
				UnityEngine.Debug.LogError("ExpressionParserError: Formel kann nicht aufgelöst werden");
				return;
			}
		}
	}

	/// <summary>
	/// Removes only spaces. Each other run of non-operator characters becomes one Value token, so
	/// "true&amp;!x" yields true, &amp;, !, x. Whether a value is really a boolean is checked only
	/// when it is used.
	/// </summary>
	private List<ExpressionParser.Token> Tokenize(string input)
	{
		int pos = 0;
		int length = input.Length;
		List<ExpressionParser.Token> list = new List<ExpressionParser.Token>();
		HashSet<string> operators = new HashSet<string>();
		operators.Add("(");
		operators.Add(")");
		operators.Add("!");
		operators.Add("&");
		operators.Add("|");
		input = input.Replace(" ", string.Empty);
		length = input.Length;
		while (pos < length)
		{
			string item = input.Substring(pos, 1);
			if (item == "(")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Open, "("));
				pos++;
			}
			else if (item == ")")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Close, ")"));
				pos++;
			}
			else if (item == "!")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Not, "!"));
				pos++;
			}
			else if (item == "&")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.And, "&"));
				pos++;
			}
			else if (item == "|")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Or, "|"));
				pos++;
			}
			else
			{
				int end = pos + 1;
				while (end < length && !operators.Contains(input.Substring(end, 1)))
				{
					end++;
				}
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Value, input.Substring(pos, end - pos)));
				pos = end;
			}
		}
		return list;
	}

	private int Priority(ExpressionParser.TokenType type)
	{
		if (type == ExpressionParser.TokenType.And)
		{
			return 2;
		}
		if (type == ExpressionParser.TokenType.Or)
		{
			return 1;
		}
		return 0;
	}
}
