/*
 * A startable wave; LevelManagerCore collects WaveManager children as these.
 */
namespace ZenveZa
{
    public interface IWaveManager
    {
        void StartWave();
    }
}
