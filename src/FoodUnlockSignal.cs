	 /// <summary>
	 /// Carries the id of the food being unlocked as a signal.
	 /// </summary>
	 public class FoodUnlockSignal
	 {
			public int Id;

			public FoodUnlockSignal(int id)
			{
					Id = id;
			}
	 }
