/*
 * Builds the nine rows of the services menu in display order, from portfolio down to logout. Each
 * row pairs an icon image name with a label and the same "checkmore" arrow image, and the label
 * strings are used exactly as given. A new list is built on every call, so a caller can change the
 * list it gets without affecting later calls.
 */
using System.Collections.Generic;
using DraveRix.Models;

namespace DraveRix.Utils
{
    public class MyServicesCenterViewCellDataManager
    {
        /// <summary>
        /// The list order is the row order, so inserting an item here shifts every later row.
        /// </summary>
        public static List<MyServicesCenterViewCellMode> getsData()
        {
            List<MyServicesCenterViewCellMode> models = new List<MyServicesCenterViewCellMode>();

            // This one variable gets a fresh instance before each row, so every list entry is a
            // distinct object; reusing one instance would make all rows show the last values set.
            MyServicesCenterViewCellMode model = null;

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "myportfolio_portfolio";
            model.ContentLabel = "My portfolio";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "bookmark_s";
            model.ContentLabel = "Bookmarks";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "mycompetition";
            model.ContentLabel = "My competiton";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "sharewithfri";
            model.ContentLabel = "Share with friends";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "feedback";
            model.ContentLabel = "Feedbacks";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "terms_conditions";
            model.ContentLabel = "Terms & Conditions";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "aboutus";
            model.ContentLabel = "About us";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "linkaccount";
            model.ContentLabel = "link account";
            model.ArrowImage = "checkmore";
            models.Add(model);

            model = new MyServicesCenterViewCellMode();
            model.IconImage = "logout";
            model.ContentLabel = "logout";
            model.ArrowImage = "checkmore";
            models.Add(model);

            return models;



        }
    }
}
