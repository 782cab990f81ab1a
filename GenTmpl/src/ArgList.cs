/*
 * A list of strings with no members beyond List<string>.
 */
using System.Collections.Generic;

public sealed class ArgList : List<string>
{
}
