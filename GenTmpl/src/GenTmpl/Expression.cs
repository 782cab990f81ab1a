/*
 * Evaluates arithmetic text with a recursive-descent parser: expr handles + and -, term handles *
 * and /, and factor handles operands and parentheses. Lexeme reads one token at a time from ptr
 * starting at idx. When a level reads a token that is not its operator, it sets useback so that
 * the next Lexeme call hands back that same token. Operands are pushed on MyStack, and each
 * operator pops its operands and pushes the result. `@` and `$` tokens are resolved to values
 * through the Mask passed to calc.
 */
using System;
using System.Collections.Generic;

namespace GenTmpl
{
	// Calculator for mask expressions
	sealed class Expression
	{
		private Mask mask;

		private string lex;
		private string ptr;
		/// <summary>
		/// Nonzero means the current lex was read ahead and not used, so Lexeme returns it again
		/// instead of reading a new token.
		/// </summary>
		private int useback;
		private int idx;

		/// <summary>
		/// Entries stay in the list after Pop. StackPtr marks how many are live, and Push
		/// overwrites slots below Count before it appends.
		/// </summary>
		private List<ExpOperand> MyStack = new List<ExpOperand>();
		private int StackPtr;

		private int LexIdx;

		// Constructor
		public Expression()
		{
			useback = 0;
		}

		// parser
		private void Lexeme()
		{
			LexIdx = 0;
			if (useback != 0)
			{
				useback = 0;
				return;
			}
			else lex = "";
			while (idx < ptr.Length && (ptr[idx] == ' ' || ptr[idx] == '\t')) idx++;
			if (idx >= ptr.Length)
			{
				lex = "";
				return;
			}
			// Reads `@` or `@@`, then either a quoted name up to its closing quote, as in
			// `@'name'`, or a run of digits, as in `@@12`.
			if (ptr[idx] == '@')
			{
				lex = ""; lex += ptr[idx++];
				if (ptr[idx] == '@') lex += ptr[idx++];
				if (ptr[idx] == '\'')
				{
					lex += ptr[idx++];
					while ((idx < ptr.Length) && (ptr[idx] != '\'')) lex += ptr[idx++];
					lex += ptr[idx++];
					return;
				}
				while (idx < ptr.Length && char.IsDigit(ptr[idx])) lex += ptr[idx++];
			}
			else if (ptr[idx] == '$')
			{
				// The token runs until the parenthesis that brings the depth back to zero, and
				// that parenthesis is included, so `$f(a(b))` is one token.
				int bracket = 0;
				lex = ""; lex += ptr[idx++];
				while (idx < ptr.Length)
				{
					if (ptr[idx] == ')') if (--bracket == 0) break;
					if (ptr[idx] == '(') ++bracket;
					lex += ptr[idx++];
				}
				lex += ptr[idx++];
				return;
			}
			else if (char.IsDigit(ptr[idx]))
			{
				// Allows one '.' and one exponent letter. A second one ends the token without
				// consuming it, so `1.5e-3` is one token.
				int cnt0 = 0, cnt1 = 0;
				lex = ""; lex += ptr[idx++];
				while (idx < ptr.Length)
				{
					if (ptr[idx] == '.')
					{
						if (cnt0++ > 0) return;
					}
					else if (ptr[idx] == 'e' || ptr[idx] == 'E')
					{
						if (cnt1++ > 0) return;
					}
					else if (ptr[idx] == '-' || ptr[idx] == '+')
					{
						// A sign belongs to the number only when it comes right after the exponent
						// letter. Otherwise it is left for moreterms as an operator.
						char l = lex[lex.Length - 1];
						if (l != 'e' && l != 'E') return;
					}
					else if (!char.IsDigit(ptr[idx])) break;
					lex += ptr[idx++];
				}
			}
			else
			{
				lex = ""; lex += ptr[idx++];
			}
		}

		// evaluate simple factors
		private void factor()
		{
			Lexeme();

			// An empty lexeme means the input ended where an operand was expected.
			if (lex.Length == 0) throw new GenException("Expression.factor", "Parser expects operand.", 14);
			if (lex[LexIdx] == '(')
			{
				expr();
				Lexeme();
				if (lex.Length == 0 || lex[LexIdx] != ')') throw new GenException("Expression.factor", "Parser expects ')' after expression.", 14);
			}
			else 
				switch (lex[LexIdx])
				{
					case '$':
					case '@':
						{
							string tmp = "", s = mask.Value(-1, lex, ref tmp);
							Push(new ExpOperand(s, tmp, mask));
							return;
						}
					// For a unary minus, the following token is resolved and negated, so `-3`
					// pushes -3.
					case '-':
						Lexeme();
						{
							string tmp = "", s = mask.Value(-1, lex, ref tmp);
							Push(-new ExpOperand(s));
							return;
						}
					case '+':
						Lexeme();
						{
							string tmp = "", s = mask.Value(-1, lex, ref tmp);
							Push(new ExpOperand(s));
							return;
						}
					default:
						break;
				}

			// Plain numbers are pushed here; the signed paths above have pushed theirs already.
			if (char.IsDigit(lex[LexIdx])) Push(new ExpOperand(lex));
		}

		// evaluate multiplications
		private void morefactors()
		{
			Lexeme();
			if (lex.Length > 0)
				switch (lex[LexIdx])
				{
					case '*':
						factor();
						Push(Pop() * Pop());
						// Each step combines before it recurses, so `8/2/2` becomes 4/2 = 2, which
						// is left-associative.
						morefactors();
						break;
					case '/':
						factor();
						// The right operand is popped first so the division keeps its order.
						ExpOperand op1 = Pop();
						Push(Pop() / op1);
						morefactors();
						break;
					default:
						useback = 1;
						break;
				}
			else useback = 1;
		}

		// evaluate simple operations
		private void term()
		{
			factor();
			morefactors();
		}

		// evaluate more simple operations
		private void moreterms()
		{
			Lexeme();
			if (lex.Length > 0)
				switch (lex[LexIdx])
				{
					case '+':
						term();
						ExpOperand op1 = Pop();
						ExpOperand op2 = Pop();
						Push(op1 + op2);
						moreterms();
						break;
					case '-':
						term();
						op1 = Pop();
						Push(Pop() - op1);
						moreterms();
						break;
					default:
						useback = 1;
						break;
				}
			else useback = 1;
		}

		// evaluate an expression
		private void expr()
		{
			term();
			moreterms();
		}

		// calculate expression
		public string calc(string buf, Mask msk)
		{
			mask = msk;
			useback = 0;
			ptr = buf;
			idx = 0;

			expr();
			// The finished value is the top of the stack.
			ExpOperand ret = Pop();
			return ret.ToString();
		}

		private void Push(ExpOperand val)
		{
			if (StackPtr < MyStack.Count) MyStack[StackPtr] = val;
			else MyStack.Add(val);
			StackPtr++;
		}

		private ExpOperand Pop()
		{
			// An empty stack yields a default operand rather than failing.
			if (StackPtr > 0) return MyStack[--StackPtr];
			return new ExpOperand();
		}
	}
}
