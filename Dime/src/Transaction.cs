/*
 * A command contract in which each implementer performs its work in execute.
 */
using System.Xml.Serialization;

namespace Dime
{
    internal interface Transaction
    {
        void execute();
    }
}
