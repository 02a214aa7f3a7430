namespace DrareNo.SETLINE2
{
    // optional - e.g. for dummy devices or management nodes
    public interface IConnection
    {
        /// <summary>
        /// Only objects that can be switched to another stream implement this.
        /// </summary>
        InteractiveStream Connection { get; set; }
    }
}
