/*
 * Holds one application-wide main window and its title in static fields. Each Create call replaces
 * both. MainWindow returns null, and DeviceImages cannot be read, until Create has run.
 */
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
   public static class Setline2
   {
      private static MainWindow appInstance;
      private static string appTitle;

      public static string AppTitle
      {
         get
         {
            return appTitle;
         }
      }

      public static MainWindow Create(string title)
      {
         // Falls back to arguments built by the parameterless constructor.
         return Setline2.Create(title, new CommandLineArguments());
      }

      public static MainWindow Create(string title, CommandLineArguments args)
      {
         // The title is stored before the window is built, so code run by the MainWindow
         // constructor already sees the new AppTitle.
         appTitle = title;
         appInstance = new MainWindow(args);
         return appInstance;
      }

      public static MainWindow MainWindow
      {
         get
         {
            return appInstance;
         }
      }

      public static ImageList DeviceImages
      {
         get
         {
            return appInstance.DeviceImages;
         }
      }
   }
}
