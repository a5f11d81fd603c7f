/*
 * Contract for an awaitable HighLight action and a Display call that takes the chosen Verse.
 */
using Bible.Model;
using System.Threading.Tasks;

namespace Bible.Interface
{
    public interface IAddition
    {
        Task HighLight();
        void Display(Verse SelectedVerse);
    }
}
