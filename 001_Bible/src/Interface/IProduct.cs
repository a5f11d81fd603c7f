/*
 * Contract with one asynchronous Product operation that takes a Files record.
 */
using Bible.Model;
using System.Threading.Tasks;

namespace Bible.Interface
{
    public interface IProduct
    {

        Task Product(Files ProductId);
    }
}
