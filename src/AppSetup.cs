/*
 * Lazily creates one shared AppSetup whose construction runs DataObje's database check, then
 * returns that same instance on later calls.
 */
namespace AlriRa {

    public class AppSetup {
        public static AppSetup  instance;
        private AppSetup() {
            DataObje dataObje = new DataObje();
            dataObje.DataBaseChecked(true);

        }

        public static AppSetup GetInstance() {
            if (instance == null) 
                instance = new AppSetup();
            return instance;
        }
    }
}
