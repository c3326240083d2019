namespace PlayerRun.Host
{
    internal partial class GameContent
    {
        private void Tutorials(GameAssets assets)
        {
        }
    }
}
