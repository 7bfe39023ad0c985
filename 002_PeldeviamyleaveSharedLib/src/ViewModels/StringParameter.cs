namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// One navigation value; ShowViewModel turns it into the parameter "ID".
    /// </summary>
    public class StringParameter<T>
    {
        public T ID { get; }

        public StringParameter(T id)
        {
            ID = id;
        }
    }
}
