using System;

/// <summary>
/// Prints rows of values made by the template engine: example rows pattern [pattern ...]. Each
/// pattern is a column, and the columns of a row are separated by tabs.
/// </summary>
class Program
{
	static int Main(string[] args)
	{
		int rows;
		if (args.Length < 2 || !int.TryParse(args[0], out rows))
		{
			Console.Error.WriteLine("usage: example rows pattern [pattern ...]");
			return 1;
		}
		Mask mask = new Mask();
		mask.Initialize(Mask.DefLibraryPath(), 0);
		for (int c = 1; c < args.Length; c++)
			mask.AddColumn("Column" + c);
		try
		{
			string fmt = "";
			string[] values = new string[args.Length - 1];
			for (int r = 0; r < rows; r++)
			{
				for (int c = 0; c < values.Length; c++)
					values[c] = mask.Value(c, args[c + 1], ref fmt);
				mask.EndOfRow();
				Console.WriteLine(string.Join("\t", values));
			}
		}
		catch (GenException e)
		{
			Console.Error.WriteLine(e.text);
			return 1;
		}
		finally
		{
			mask.Terminate();
		}
		return 0;
	}
}
