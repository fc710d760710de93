/// <summary>
/// Class of a garage car entry (lsCar), the same two classes as InfoCar.ClassCar.
/// </summary>
public enum TypeCar {
	Passenger, Truck
}
