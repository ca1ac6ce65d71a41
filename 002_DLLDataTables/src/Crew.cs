namespace DLL_DataTables
{
    /// <summary>
    /// Card grade letters. A card's grade is an int from 1 to 4 (normal, rare, epic, legend);
    /// S is the top one.
    /// </summary>
    public static class Crew
    {
        public enum GRADE
        {
            S = 4,
        }
    }
}
