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
		int num = 0;
		foreach (ExpressionParser.Token current in list)
		{
			if (current.type == ExpressionParser.TokenType.Open)
			{
				num++;
			}
			if (current.type == ExpressionParser.TokenType.Close)
			{
				num--;
			}
		}
		if (num > 0)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Öffnende Klammer ohne schließende Klammer");
			return false;
		}
		if (num < 0)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Schließende Klammer zu viel");
			return false;
		}
		int count = list.Count;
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
		bool flag = bool.TryParse(list[0].value, out result);
		if (!flag)
		{
			UnityEngine.Debug.LogError("ExpressionParserError: Konnte nicht in bool umwandeln");
			return false;
		}
		return result;
	}

	private void Parse(List<ExpressionParser.Token> formula, int offset)
	{
		bool flag = formula[offset].type == ExpressionParser.TokenType.Open;
		if (flag)
		{
			formula.RemoveAt(offset);
		}
		int num = offset;
		int num2 = 0;
		bool flag2 = false;
		while (num + num2 < formula.Count)
		{
			ExpressionParser.Token token = formula[num + num2];
			if (token.type == ExpressionParser.TokenType.Open)
			{
				this.Parse(formula, num + num2);
			}
			else if (token.type == ExpressionParser.TokenType.Close)
			{
				if (num2 == 0)
				{
					UnityEngine.Debug.LogError("ExpressionParserError: Fehlende Ausdrücke, zB leere Klammer");
					return;
				}
				this.Parse(formula, num, num2);
				formula.RemoveAt(num + 1);
				num++;
				num2 = 0;
				if (token.type == ExpressionParser.TokenType.Close)
				{
					flag2 = true;
					break;
				}
			}
			else
			{
				num2++;
			}
		}
		if (!flag2 && num + num2 == formula.Count)
		{
			this.Parse(formula, num, num2);
			num++;
			num2 = 0;
		}
	}

	private void Parse(List<ExpressionParser.Token> formula, int offset, int length)
	{
		for (int i = offset + length - 2; i >= offset; i--)
		{
			ExpressionParser.Token token = formula[i];
			if (token.type == ExpressionParser.TokenType.Not)
			{
				UnityEngine.Debug.Log("Recognizing a NOT operator");
				if (i == offset || formula[i - 1].type != ExpressionParser.TokenType.Value)
				{
					ExpressionParser.Token token2 = formula[i + 1];
					bool result = false;
					bool flag = bool.TryParse(token2.value, out result);
					if (!flag)
					{
						UnityEngine.Debug.LogError("ExpressionParserError: Argument konnte nicht in bool umgewandelt werden");
						return;
					}
					result = !result;
					formula.RemoveAt(i + 1);
					formula[i] = new ExpressionParser.Token(ExpressionParser.TokenType.Value, result.ToString());
					length--;
				}
			}
		}
		while (length > 1)
		{
			int num = length;
			int num2 = int.MinValue;
			for (int j = offset; j < offset + length; j++)
			{
				ExpressionParser.Token token3 = formula[j];
				if (token3.type == ExpressionParser.TokenType.And || token3.type == ExpressionParser.TokenType.Or)
				{
					num2 = Mathf.Max(num2, this.Priority(token3.type));
				}
			}
			for (int k = offset + 1; k < offset + length - 1; k++)
			{
				ExpressionParser.Token token4 = formula[k];
				if (token4.type == ExpressionParser.TokenType.And || token4.type == ExpressionParser.TokenType.Or)
				{
					if (this.Priority(token4.type) == num2)
					{
						ExpressionParser.Token token5 = formula[k - 1];
						ExpressionParser.Token token6 = formula[k + 1];
						if (token5.type != ExpressionParser.TokenType.Value)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Linker Operand ist kein Wert");
							return;
						}
						if (token6.type != ExpressionParser.TokenType.Value)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Rechter Operand ist kein Wert");
							return;
						}
						bool value = false;
						bool result = false;
						bool result2 = false;
						bool flag2 = bool.TryParse(token5.value, out result);
						if (!flag2)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Argument konnte nicht in bool umgewandelt werden");
							return;
						}
						flag2 = bool.TryParse(token6.value, out result2);
						if (!flag2)
						{
							UnityEngine.Debug.LogError("ExpressionParserError: Argument konnte nicht in bool umgewandelt werden");
							return;
						}
						if (token4.type == ExpressionParser.TokenType.And)
						{
							value = (result && result2);
						}
						else if (token4.type == ExpressionParser.TokenType.Or)
						{
							value = (result || result2);
						}
						formula[k] = new ExpressionParser.Token(ExpressionParser.TokenType.Value, value.ToString());
						formula.RemoveAt(k + 1);
						formula.RemoveAt(k - 1);
						k--;
						length -= 2;
					}
				}
			}
			if (length == num)
			{
				UnityEngine.Debug.LogError("ExpressionParserError: Formel kann nicht aufgelöst werden");
				return;
			}
		}
	}

	private List<ExpressionParser.Token> Tokenize(string input)
	{
		int num = 0;
		int length = input.Length;
		List<ExpressionParser.Token> list = new List<ExpressionParser.Token>();
		HashSet<string> hashSet = new HashSet<string>();
		hashSet.Add("(");
		hashSet.Add(")");
		hashSet.Add("!");
		hashSet.Add("&");
		hashSet.Add("|");
		input = input.Replace(" ", string.Empty);
		length = input.Length;
		while (num < length)
		{
			string item = input.Substring(num, 1);
			if (item == "(")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Open, "("));
				num++;
			}
			else if (item == ")")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Close, ")"));
				num++;
			}
			else if (item == "!")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Not, "!"));
				num++;
			}
			else if (item == "&")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.And, "&"));
				num++;
			}
			else if (item == "|")
			{
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Or, "|"));
				num++;
			}
			else
			{
				int num2 = num + 1;
				while (num2 < length && !hashSet.Contains(input.Substring(num2, 1)))
				{
					num2++;
				}
				list.Add(new ExpressionParser.Token(ExpressionParser.TokenType.Value, input.Substring(num, num2 - num)));
				num = num2;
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
