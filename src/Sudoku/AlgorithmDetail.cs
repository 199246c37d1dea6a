/*
 * Pairs a solving routine, held as a parameterless delegate returning a bool, with a number, a
 * name and a difficulty weight. The constructor sets all four, and read-write properties expose
 * them.
 */
namespace Sudoku
{
    /// <summary>
    /// Any method taking no arguments and returning a bool can be wrapped here.
    /// </summary>
    delegate bool SolvingMethod();

    class AlgorithmDetail
    {
        private int algorithmNumber;
        private string name;
        private int difficultyWeight;
        private SolvingMethod method;

        public int AlgorithmNumber { get { return algorithmNumber; } set { algorithmNumber = value; } }
        public string Name { get { return name; } set { name = value; } }
        public int DifficultyWeight { get { return difficultyWeight; } set { difficultyWeight = value; } }
        public SolvingMethod Method { get { return method; } set { method = value; } }

        public AlgorithmDetail(int algorithmNumber, string name, int difficultyWeight, SolvingMethod method)
        {
            this.algorithmNumber = algorithmNumber;
            this.name = name;
            this.difficultyWeight = difficultyWeight;
            this.method = method;
        }
    }
}
