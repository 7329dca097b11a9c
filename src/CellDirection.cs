// The four diagonal neighbours of a diamond cell, clockwise; a square back turned 45 degrees has its
// RIGHT/DOWN/LEFT sides facing them, so those names alias the same values.
public enum CellDirection {
	TOP_LEFT, TOP_RIGHT, BOTTOM_RIGHT, BOTTOM_LEFT,
	RIGHT = TOP_RIGHT, DOWN = BOTTOM_RIGHT, LEFT = BOTTOM_LEFT
}
