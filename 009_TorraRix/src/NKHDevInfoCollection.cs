namespace TorraRix
{
}
