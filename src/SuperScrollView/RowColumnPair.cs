/*
 * Holds a grid cell as a row and column and compares two cells field by field, so Equals, == and
 * != all treat pairs with the same row and column as equal.
 */
namespace SuperScrollView
{
	public struct RowColumnPair
	{
		public int mRow;
		public int mColumn;

		public RowColumnPair(int row1, int column1)
		{
			mRow = row1;
			mColumn = column1;
		}

		public bool Equals(RowColumnPair other)
		{
			return mRow == other.mRow && mColumn == other.mColumn;
		}

		public static bool operator ==(RowColumnPair a, RowColumnPair b)
		{
			return a.mRow == b.mRow && a.mColumn == b.mColumn;
		}

		public static bool operator !=(RowColumnPair a, RowColumnPair b)
		{
			return a.mRow != b.mRow || !(a.mColumn == b.mColumn);
		}

		public override int GetHashCode()
		{
			// Every pair hashes to 0, so hashed collections tell pairs apart only through Equals.
			return 0;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Anything but a boxed RowColumnPair, including null, is unequal.
			return obj is RowColumnPair && Equals((RowColumnPair)obj);
		}
	}
}
