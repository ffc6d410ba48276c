/// <summary>
/// Fixed target layouts stored as grids of 11 rows by 5 characters, grouped into four step sets.
/// GetPattern picks a grid by step and index characters, choosing at random when the index is not a
/// digit. It falls back to the all-space EMPTY grid when the step or index matches nothing. The
/// returned grid is the shared static array itself, so changing it alters every later result.
/// </summary>
public class ClayPattern
{
    /// <summary>
    /// All-space grid of the same 11 by 5 shape, returned whenever no layout matches.
    /// </summary>
    public static char[][] EMPTY = new char[][]
    {
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' },
        new char[] { ' ', ' ', ' ', ' ', ' ' }
    };

    /// <summary>
    /// Four layouts built from S, X, D and spaces, each with one X and one D; an index of '0' to
    /// '3' selects one directly.
    /// </summary>
    public static char[][][] STEP1 = new char[][][]
    {
        new char[][]
        {
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { ' ', 'X', 'S', 'S', 'S' },
            new char[] { ' ', 'S', 'S', 'S', ' ' },
            new char[] { 'S', 'S', 'S', ' ', ' ' },
            new char[] { ' ', 'S', 'S', 'S', ' ' },
            new char[] { 'D', ' ', 'S', 'S', 'S' },
            new char[] { ' ', 'S', 'S', 'S', ' ' },
            new char[] { 'S', 'S', 'S', ' ', ' ' },
            new char[] { ' ', 'S', 'S', 'S', ' ' },
            new char[] { ' ', ' ', 'S', 'S', 'S' },
            new char[] { 'S', 'S', 'S', 'S', 'S' }
        },
        new char[][]
        {
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'S', 'S', ' ', ' ', ' ' },
            new char[] { 'S', 'S', ' ', ' ', ' ' },
            new char[] { ' ', ' ', 'X', 'S', 'S' },
            new char[] { ' ', ' ', 'D', 'S', 'S' },
            new char[] { 'S', 'S', ' ', ' ', ' ' },
            new char[] { 'S', 'S', ' ', 'S', 'S' },
            new char[] { ' ', ' ', ' ', 'S', 'S' },
            new char[] { 'S', 'S', ' ', ' ', ' ' },
            new char[] { 'S', 'S', ' ', ' ', ' ' },
            new char[] { 'S', 'S', 'S', 'S', 'S' }
        },
        new char[][]
        {
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { ' ', 'S', 'S', ' ', ' ' },
            new char[] { ' ', 'S', 'S', ' ', ' ' },
            new char[] { ' ', ' ', 'S', 'S', ' ' },
            new char[] { ' ', 'X', 'S', 'S', 'D' },
            new char[] { ' ', 'S', 'S', ' ', ' ' },
            new char[] { ' ', 'S', 'S', 'S', ' ' },
            new char[] { ' ', ' ', 'S', 'S', ' ' },
            new char[] { ' ', 'S', 'S', ' ', ' ' },
            new char[] { ' ', 'S', 'S', ' ', ' ' },
            new char[] { 'S', 'S', 'S', 'S', 'S' }
        },
        new char[][]
        {
            new char[] { 'D', 'S', 'S', 'S', 'S' },
            new char[] { ' ', 'S', ' ', 'S', ' ' },
            new char[] { ' ', 'S', ' ', 'S', ' ' },
            new char[] { 'S', ' ', 'S', ' ', 'S' },
            new char[] { 'S', ' ', 'S', 'X', 'S' },
            new char[] { ' ', 'S', ' ', 'S', ' ' },
            new char[] { ' ', 'S', 'S', 'S', ' ' },
            new char[] { 'S', ' ', 'S', ' ', 'S' },
            new char[] { 'S', 'S', ' ', 'S', 'S' },
            new char[] { ' ', 'S', ' ', 'S', ' ' },
            new char[] { 'S', 'S', 'S', 'S', 'S' }
        } 
    };

    /// <summary>
    /// A single layout that adds N cells around S and X cells, so only index '0' returns it and any
    /// other digit gives EMPTY.
    /// </summary>
    public static char[][][] STEP2 = new char[][][]
    {
        new char[][]
        {
            new char[] { 'S', 'N', 'S', 'N', 'S' },
            new char[] { 'N', 'S', ' ', 'S', 'N' },
            new char[] { 'S', ' ', 'S', ' ', 'S' },
            new char[] { 'N', 'S', ' ', 'S', 'N' },
            new char[] { 'S', ' ', 'S', ' ', 'S' },
            new char[] { 'N', 'S', ' ', 'S', 'N' },
            new char[] { 'S', ' ', 'S', ' ', 'S' },
            new char[] { 'N', 'S', ' ', 'X', 'N' },
            new char[] { 'S', ' ', 'S', ' ', 'S' },
            new char[] { 'N', 'S', ' ', 'S', 'N' },
            new char[] { 'S', 'N', 'S', 'N', 'S' },
        },
    };

    /// <summary>
    /// One layout in which B cells frame two X cells, the lower with a D directly below it inside
    /// its frame.
    /// </summary>
    public static char[][][] STEP3 = new char[][][]
    {
        new char[][]
        {
            new char[] { 'B', 'B', 'B', 'S', 'S' },
            new char[] { 'B', 'X', 'B', 'S', 'S' },
            new char[] { 'B', 'B', 'B', 'S', 'S' },
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'S', 'S', 'B', 'B', 'B' },
            new char[] { 'S', 'S', 'B', 'X', 'B' },
            new char[] { 'S', 'S', 'B', 'D', 'B' },
            new char[] { 'S', 'S', 'S', 'S', 'S' }
        },
    };

    /// <summary>
    /// One layout mirrored left to right, with B cells around X cells at the corners and centre and
    /// D cells between them.
    /// </summary>
    public static char[][][] STEP4 = new char[][][]
    {
        new char[][]
        {
            new char[] { 'X', 'B', 'S', 'B', 'X' },
            new char[] { 'B', 'B', 'S', 'B', 'B' },
            new char[] { 'D', 'S', 'S', 'S', 'D' },
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'S', 'B', 'B', 'B', 'S' },
            new char[] { 'S', 'B', 'X', 'B', 'S' },
            new char[] { 'S', 'B', 'B', 'B', 'S' },
            new char[] { 'S', 'S', 'D', 'S', 'S' },
            new char[] { 'S', 'S', 'S', 'S', 'S' },
            new char[] { 'B', 'B', 'S', 'B', 'B' },
            new char[] { 'X', 'B', 'S', 'B', 'X' }
        },
    };

        /// <summary>
        /// Both arguments are single characters, so an explicit index can only be 0 to 9.
        /// </summary>
        public static char[][] GetPattern(char step, char _index)
        {
            int index = -1;
            // Any character other than '0' to '9' leaves the index at -1, which asks for a random
            // layout; '2' gives 2 and 'r' gives -1.
            if (_index >= '0' && _index <= '9')
                index = (int)char.GetNumericValue(_index);

            char[][][] pattern = null;
            switch (step)
            {
                case '1':
                    pattern = ClayPattern.STEP1;
                    break;
                case '2':
                    pattern = ClayPattern.STEP2;
                    break;
                case '3':
                    pattern = ClayPattern.STEP3;
                    break;
                case '4':
                    pattern = ClayPattern.STEP4;
                    break;
                // A step other than '1' to '4' leaves pattern null and falls through to EMPTY.
                default:
                    break;
            }

            if (pattern != null)
            {
                if (index < 0)
                    index = UnityEngine.Random.Range(0, pattern.Length);

                // A digit past the end of the set, such as '3' for STEP2, falls through to EMPTY.
                if (pattern.Length > 0 && index < pattern.Length)
                    return pattern[index];
            }

            // EMPTY is shared too, so writing into it changes what every unmatched call returns.
            return ClayPattern.EMPTY;
        }

    public ClayPattern()
    {
    }

}
