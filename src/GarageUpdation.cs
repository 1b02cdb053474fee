/*
 * Drives a car-selection garage in which one of seven car objects is shown at a time, together
 * with a matching stats panel from CarQualities. OnEnable resets the view to car 0. leftButton and
 * rightButton each step one car by finding whichever car is currently active, then set the cars,
 * panels, arrows, purchase buttons and Go button to match. Ownership and the coin balance live in
 * PlayerPrefs under "carpurchased" plus the car index and under "coins", and PurchaseFunction
 * updates both. goButton saves the chosen index to "car" and loads the gameplay scene, either at
 * once or after a delay, depending on "GameMode".
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The current selection is not kept in a field. Every method reads it back from which CarsArray
/// entry is active, so the scene objects themselves are the shared state.
/// </summary>
public class GarageUpdation : MonoBehaviour
{
    /// <summary>
    /// Aclip plays once on each arrow press and each purchase attempt, and on a Go press in game
    /// modes 0, 1 and 2.
    /// </summary>
    public AudioSource Asource;
    public AudioClip Aclip;
    
    /// <summary>
    /// Car objects indexed 0 to 6. The code indexes up to 6 directly, so the array needs at least
    /// seven entries. Only one should be active, or the navigation chains act on the lowest active
    /// index.
    /// </summary>
    public GameObject[] CarsArray;
    /// <summary>
    /// Stats panels parallel to CarsArray: panel i is switched on when car i becomes the selection,
    /// and all the others are switched off.
    /// </summary>
    public GameObject[] CarQualities;
    /// <summary>
    /// LeftButton is hidden on car 0 and RightButton on car 6, so neither arrow can be pressed past
    /// an end of the list.
    /// </summary>
    public GameObject LeftButton;
    public GameObject RightButton;

    /// <summary>
    /// The purchase button for car i sits at index i - 1, so car 0 has none. The loops clear
    /// indices 0 to 6, so seven entries are required.
    /// </summary>
    public GameObject[] PurchaseButtons;

    /// <summary>
    /// Shown only when the selected car is car 0, or when its "carpurchased" flag is 1 or more.
    /// </summary>
    public GameObject GoButton;

    /// <summary>
    /// Shown by PurchaseFunction when the balance falls short, and hidden again whenever OnEnable
    /// runs.
    /// </summary>
    public GameObject NotEnoughPrice;

    public GameObject Garage;

    public GameObject PlayersObj;
    /// <summary>
    /// Indexed by the number passed to PurchaseFunction, which is the car index, so CarPrice[3] is
    /// the price of car 3.
    /// </summary>
    public  int[] CarPrice;

    /// <summary>
    /// Runs each time the garage is enabled. It returns the view to car 0 with every purchase
    /// button hidden, whatever car was shown before.
    /// </summary>
    void OnEnable()
    {
        NotEnoughPrice.SetActive(false);

        PlayersObj.SetActive(true);
        CarsArray[0].SetActive(true);
        CarQualities[0].SetActive(true);
        // Car 0 is first in the list and needs no purchase, so the left arrow is hidden and Go is
        // shown.
        LeftButton.SetActive(false);
        RightButton.SetActive(true);
        GoButton.SetActive(true);

        // The bound is a fixed 6 rather than Length. All seven purchase buttons are hidden because
        // car 0 never offers one.
        for (int i = 0; i <= 6; i++)
        {
            PurchaseButtons[i].SetActive(false);
        }

        // Starts at 1 because entry 0 was just switched on. The car loop below works the same way.
        for (int i = 1; i < CarQualities.Length; i++)
        {
            CarQualities[i].SetActive(false);
        }

        for (int i = 1; i < CarsArray.Length; i++)
        {
            CarsArray[i].SetActive(false);
        }

    }

    /// <summary>
    /// Steps the selection one car down. The else-if chain tests cars 1 to 6 in order and acts on
    /// the first active one. On car 0 no branch matches, so only the click sound plays.
    /// </summary>
    public void leftButton()
    {
        Asource.PlayOneShot(Aclip);


        // Moving from car 1 to car 0. Car 0 has no purchase flag, so Go is shown unconditionally
        // and every purchase button is hidden.
        if (CarsArray[1].activeInHierarchy)
        {
            CarsArray[0].SetActive(true);
            CarsArray[1].SetActive(false);
            LeftButton.SetActive(false);
            RightButton.SetActive(true);
            GoButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(true);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

        }
        
        else if (CarsArray[2].activeInHierarchy)
        {
            // Moving from car 2 to car 1. LeftButton stays visible because car 0 still lies to the
            // left.
            CarsArray[1].SetActive(true);
            CarsArray[2].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

           
            // Every purchase button except index 0 is cleared here. Index 0 belongs to car 1 and
            // is decided by the ownership check below.
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(true);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            // GetInt returns the default 0 when the key was never written. An unbought car 1
            // therefore shows PurchaseButtons[0] and hides Go. Once PurchaseFunction(1) stores 1,
            // Go is shown instead.
            if (PlayerPrefs.GetInt("carpurchased1", 0) >= 1)
            {
                GoButton.SetActive(true);
                PurchaseButtons[0].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);
                PurchaseButtons[0].SetActive(true);
            }

        }

        else if (CarsArray[3].activeInHierarchy)
        {
            // Moving from car 3 to car 2. Purchase index 1 is left for the check on
            // "carpurchased2".
            CarsArray[2].SetActive(true);
            CarsArray[3].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(true);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            // Car 2 counts as owned when its flag is 1 or more; otherwise PurchaseButtons[1]
            // offers it for sale.
            if (PlayerPrefs.GetInt("carpurchased2", 0) >= 1)
            {
                
                GoButton.SetActive(true);               
                PurchaseButtons[1].SetActive(false);
            }

            else
            {
                
                GoButton.SetActive(false);               
                PurchaseButtons[1].SetActive(true);
            }

            

        }


        else if (CarsArray[4].activeInHierarchy)
        {
            // Moving from car 4 to car 3. The key number equals the target car index, and the
            // purchase button index is one less.
            CarsArray[3].SetActive(true);
            CarsArray[4].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(true);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            if (PlayerPrefs.GetInt("carpurchased3", 0) >= 1)
            {
                GoButton.SetActive(true);              
                PurchaseButtons[2].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);               
                PurchaseButtons[2].SetActive(true);
            }
        }

        else if (CarsArray[5].activeInHierarchy)
        {
            // Moving from car 5 to car 4, which is checked against "carpurchased4" and
            // PurchaseButtons[3].
            CarsArray[4].SetActive(true);
            CarsArray[5].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);           
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(true);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            if (PlayerPrefs.GetInt("carpurchased4", 0) >= 1)
            {
                GoButton.SetActive(true);               
                PurchaseButtons[3].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);
                
                PurchaseButtons[3].SetActive(true);
            }
        }

        else if (CarsArray[6].activeInHierarchy)
        {

            // Moving from car 6 to car 5. RightButton is shown again because leaving the last car
            // reopens the way right.
            CarsArray[5].SetActive(true);
            CarsArray[6].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);           
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(true);
            CarQualities[6].SetActive(false);

           
            // Ownership of car 5 decides between showing Go and showing PurchaseButtons[4].
            if (PlayerPrefs.GetInt("carpurchased5", 0) >= 1)
            {
                GoButton.SetActive(true);                
                PurchaseButtons[4].SetActive(false);
            }
            else
            {
                GoButton.SetActive(false);                
                PurchaseButtons[4].SetActive(true);
            }
        }


    }

    /// <summary>
    /// Steps the selection one car up, mirroring leftButton. Cars 0 to 5 are tested in order, and
    /// the first active one hands over to the next index. On car 6 nothing matches, so only the
    /// sound plays.
    /// </summary>
    public void rightButton()
    {
        Asource.PlayOneShot(Aclip);

        // Moving from car 0 to car 1. LeftButton appears now that a car lies to the left.
        if (CarsArray[0].activeInHierarchy)
        {
            CarsArray[1].SetActive(true);
            CarsArray[0].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(true);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            // Same ownership rule as in leftButton: a flag of 0, or a missing key, shows
            // PurchaseButtons[0] and hides Go.
            if (PlayerPrefs.GetInt("carpurchased1", 0) >= 1)
            {
                GoButton.SetActive(true);
                PurchaseButtons[0].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);
                PurchaseButtons[0].SetActive(true);
            }
        }

        else if (CarsArray[1].activeInHierarchy)
        {
            // Moving from car 1 to car 2. Purchase index 1 is left for the check below.
            CarsArray[2].SetActive(true);
            CarsArray[1].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(true);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            if (PlayerPrefs.GetInt("carpurchased2", 0) >= 1)
            {
                
                GoButton.SetActive(true);
                PurchaseButtons[1].SetActive(false);
            }

            else
            {
                
                GoButton.SetActive(false);
                PurchaseButtons[1].SetActive(true);
            }


        }

        else if (CarsArray[2].activeInHierarchy)
        {
            // Moving from car 2 to car 3, which is decided by "carpurchased3" and
            // PurchaseButtons[2].
            CarsArray[3].SetActive(true);
            CarsArray[2].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[3].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(true);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            if (PlayerPrefs.GetInt("carpurchased3", 0) >= 1)
            {
                GoButton.SetActive(true);
                PurchaseButtons[2].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);
                PurchaseButtons[2].SetActive(true);
            }

        }

        else if (CarsArray[3].activeInHierarchy)
        {
            // Moving from car 3 to car 4, which is decided by "carpurchased4" and
            // PurchaseButtons[3].
            CarsArray[4].SetActive(true);
            CarsArray[3].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(true);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(false);

            if (PlayerPrefs.GetInt("carpurchased4", 0) >= 1)
            {
                GoButton.SetActive(true);
                PurchaseButtons[3].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);
                PurchaseButtons[3].SetActive(true);
            }
        }

        else if (CarsArray[4].activeInHierarchy)
        {
            // Moving from car 4 to car 5, which is decided by "carpurchased5" and
            // PurchaseButtons[4].
            CarsArray[5].SetActive(true);
            CarsArray[4].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(true);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);          
            PurchaseButtons[5].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(true);
            CarQualities[6].SetActive(false);

            if (PlayerPrefs.GetInt("carpurchased5", 0) >= 1)
            {
                GoButton.SetActive(true);               
                PurchaseButtons[4].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);                
                PurchaseButtons[4].SetActive(true);
            }
        }

        else if (CarsArray[5].activeInHierarchy)
        {
            // Moving from car 5 to car 6, the last car. RightButton is hidden so no later press
            // can go past index 6.
            CarsArray[6].SetActive(true);
            CarsArray[5].SetActive(false);
            LeftButton.SetActive(true);
            RightButton.SetActive(false);

            PurchaseButtons[0].SetActive(false);
            PurchaseButtons[1].SetActive(false);
            PurchaseButtons[2].SetActive(false);
            PurchaseButtons[3].SetActive(false);            
            PurchaseButtons[4].SetActive(false);
            PurchaseButtons[6].SetActive(false);

            CarQualities[0].SetActive(false);
            CarQualities[1].SetActive(false);
            CarQualities[2].SetActive(false);
            CarQualities[3].SetActive(false);
            CarQualities[4].SetActive(false);
            CarQualities[5].SetActive(false);
            CarQualities[6].SetActive(true);


            // Car 6 uses the key "carpurchased6" and purchase button index 5.
            if (PlayerPrefs.GetInt("carpurchased6", 0) >= 1)
            {
                GoButton.SetActive(true);               
                PurchaseButtons[5].SetActive(false);
            }

            else
            {
                GoButton.SetActive(false);              
                PurchaseButtons[5].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Buys the car whose index is ButtonNumber, which should be 1 to 6. That one number picks the
    /// price, the PlayerPrefs key and PurchaseButtons[ButtonNumber - 1]. On success, coins are
    /// deducted, the car is flagged as owned, and Go replaces the purchase button. On failure, the
    /// garage gives way to the NotEnoughPrice panel.
    /// </summary>
    public void PurchaseFunction(int ButtonNumber)
    {
        Asource.PlayOneShot(Aclip);

        // An equal balance is enough. With 10000 coins and CarPrice[3] at 10000, the test passes
        // and the balance becomes 0.
        if (PlayerPrefs.GetInt("coins", 0) >= CarPrice[ButtonNumber])
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) - CarPrice[ButtonNumber]);
            // Writes the flag that leftButton and rightButton read, so the car stays owned on
            // later visits.
            PlayerPrefs.SetInt("carpurchased" + ButtonNumber, 1);
            // The purchase button for car ButtonNumber sits one index lower, matching the
            // navigation methods.
            PurchaseButtons[ButtonNumber - 1].SetActive(false);
            GoButton.SetActive(true);
        }
        else
        {
            // Shortfall path. Coins and flags are left untouched. The garage and all seven cars
            // are hidden so that only NotEnoughPrice remains visible.
            Garage.SetActive(false);
            NotEnoughPrice.SetActive(true);
            for (int i = 0; i <= 6; i++)
            {
                CarsArray[i].SetActive(false);
            }           
            
        }

    }


    /// <summary>
    /// Starts a run with the selected car. An ad is shown first unless "NoAds" is 1. For GameMode 0
    /// or 1, the car index is saved and build index 2 loads at once. For GameMode 2, the index is
    /// saved and the scene named GP loads after 2 seconds. Any other mode value gets only the ad
    /// check.
    /// </summary>
    public void goButton()
    {

        // GetInt with no default returns 0 when "NoAds" was never set, so ads show until a value
        // of 1 is stored.
        if (PlayerPrefs.GetInt("NoAds") != 1)
            Advertisement.Show();
        
        if (PlayerPrefs.GetInt("GameMode") == 0)
        {
            Asource.PlayOneShot(Aclip);
            // The selection has to be saved before the cars are hidden below, because this loop
            // finds it through activeInHierarchy.
            for (int i = 0; i <= 6; i++)
            {
                if (CarsArray[i].activeInHierarchy)
                {
                    PlayerPrefs.SetInt("car", i);
                    print(PlayerPrefs.GetInt("car"));
                }
            }

            Garage.SetActive(false);           

            for (int i = 0; i <= 6; i++)
            {
                CarsArray[i].SetActive(false);
            }

            // Requires a GameManagerMM in the scene with its loadingScreen assigned. The loading
            // screen is shown before the level load is requested.
            FindObjectOfType<GameManagerMM>().loadingScreen.SetActive(true);

            // Loads the scene at build index 2 in the build list.
            Application.LoadLevel(2);
        }

        else if (PlayerPrefs.GetInt("GameMode") == 1)
        {
            // Same steps as mode 0, without the console print.
            Asource.PlayOneShot(Aclip);
            for (int i = 0; i <= 6; i++)
            {
                if (CarsArray[i].activeInHierarchy)
                {
                    PlayerPrefs.SetInt("car", i);
                }
            }
            Garage.SetActive(false);
           

            for (int i = 0; i <= 6; i++)
            {
                CarsArray[i].SetActive(false);
            }

            FindObjectOfType<GameManagerMM>().loadingScreen.SetActive(true);

            Application.LoadLevel(2);
        }

        else if (PlayerPrefs.GetInt("GameMode") == 2)
        {
            Asource.PlayOneShot(Aclip);
           

            // Mode 2 shows the loading screen first. It then hides only the selected car while
            // saving its index, and defers the scene load.
            FindObjectOfType<GameManagerMM>().loadingScreen.SetActive(true);

            for (int i = 0; i <= 6; i++)
            {
                if (CarsArray[i].activeInHierarchy)
                {
                    PlayerPrefs.SetInt("car", i);

                 
                    CarsArray[i].SetActive(false);
                }
            }


            // Invoke counts scaled time, so the 2-second wait stretches if Time.timeScale is below
            // 1.
            Invoke("LoadGamePlay", 2f);
           

        }
    }


    /// <summary>
    /// Target of the delayed Invoke in goButton. It loads the scene by the name GP rather than by
    /// build index.
    /// </summary>
    void LoadGamePlay()
    {
        Application.LoadLevel("GP");

    }

}
