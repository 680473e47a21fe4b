/*
 * Exposes a read-only position as latitude and longitude doubles.
 */
namespace SolleRio.DataModel
{
    public interface IGPSLocation
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
