/*
 * Holds fixed per-level tables for levels 0 to 7. Each level has a block of five-integer rows, and
 * getCrowSize returns that block's row count: 2 for levels 0–3 and 3 for levels 4–7. Any other
 * level throws.
 */
using UnityEngine;

public class crow_matrix {

	private int[] crowSize = new int[8]{2,2,2,2,3,3,3,3};

	private int[][,] crowContent= new int[8][,]{
		new int[2,5]{{12,1,1,6,0},{22,1,-1,6,0}},
		new int[2,5]{{8,5,1,10,0},{14,5,-1,10,0}},
		new int[2,5]{{10,0,-1,6,0},{22,2,-1,6,0}},
		new int[2,5]{{12,6,1,14,1},{18,0,-1,14,1}},
		new int[3,5]{{12,0,1,6,0},{26,0,-1,6,0},{32,2,1,6,1}},
		new int[3,5]{{14,0,-1,10,0},{26,4,-1,10,0},{16,4,1,10,1}},
		new int[3,5]{{12,0,1,14,0},{20,4,1,14,1},{1,11,1,14,2}},
		new int[3,5]{{16,0,1,18,1},{22,12,-1,18,1},{1,5,-1,18,2}}
	};

	public crow_matrix(){
	}
	public int getCrowSize(int level){
		return crowSize[level];
	}
	public int[,] getCrowContent(int level){
		return crowContent[level];
	}
}
