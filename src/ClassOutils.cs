/*
 * Forwards an application name to a new ClassApplis to show it.
 */
namespace RapidTools
{
    internal class ClassOutils
    {

        public void Run(string Appli)
        {
            new ClassApplis().ShowApplications(Appli);
        }
    }
}
