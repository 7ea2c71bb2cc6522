/*
 * Callback signature that receives the sender and one discovery result.
 */
namespace BelvaFen
{
    public delegate void NdcEventHandler( object sender, NdcEventArgs ndcEvents);

}
