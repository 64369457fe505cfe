using System.Text;

namespace Utils
{
    //
    // Summary:
    //     Represent a row in a csv file.
    public class Row
    {
        private string[] data;

        //
        // Summary:
        //     Get the length of this row.
        public int Length => data.Length;

        //
        // Summary:
        //     Constructor.
        // Parameters:
        //   data:
        //     Data for this row.
        public Row(string[] data)
        {
            // The array is stored as given, so later changes to it show through this row.
            this.data = data;
        }

        //
        // Summary:
        //     Returns the element at given index.
        // Parameters:
        //   index:
        //     The index.
        public string this[int index] => data[index];

        //
        // Summary:
        //     Convert this row to string.
        // Returns:
        //     The converted string.
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // Every field gets a leading space, so fields "a" and "b" become " a b" and an
                // empty row gives an empty string.
                stringBuilder.Append(" " + data[i]);
            }

            return stringBuilder.ToString();
        }
    }
}
