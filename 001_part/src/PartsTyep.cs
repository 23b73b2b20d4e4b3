public class PartsTyep
{
}
