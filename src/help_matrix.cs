/*
 * Holds a 12 by 33 grid of integer pairs, with a few fixed entries for levels 0 and 8 and zeros
 * everywhere else. getMatrixElement maps a position to a cell, returns that cell's pair and clears
 * it.
 */
using UnityEngine;

public class help_matrix {

	private int[,][] _matrix;
	private int levelX;
	private int levelY;

	public help_matrix(int level){
		levelX = 12;
		levelY = 33;

		_matrix = new int[levelX,levelY][];
		for(int i=0; i<levelX; i++){
			for(int j=0; j<levelY; j++){
				_matrix[i,j] = new int[2];
			}
		}
		if(level == 0){
			_matrix[0,3][0] = 13;
			_matrix[0,3][1] = 14;

			_matrix[2,3][0] = 15;
			_matrix[2,3][1] = 16;

			_matrix[6,3][0] = 17;
			_matrix[6,3][1] = 18;
			
			_matrix[9,12][0] = 19;
			_matrix[9,12][1] = 20;

			_matrix[3,12][0] = 21;
			_matrix[3,12][1] = 22;

			_matrix[1,12][0] = 23;

			_matrix[5,12][0] = 24;

			_matrix[8,16][0] = 25;
			_matrix[8,16][1] = 26;

			_matrix[1,27][0] = 27;
		}
		if(level == 8){
			_matrix[0,3][0] = 33;
			_matrix[0,3][1] = 34;

			_matrix[9,5][0] = 40;
			_matrix[9,5][1] = 41;

			_matrix[2,6][0] = 35;
			_matrix[2,6][1] = 36;

			_matrix[2,10][0] = 37;
			_matrix[2,10][1] = 38;

			_matrix[7,30][0] = 39;
		}
	}
	public int[] getMatrixElement(Vector2 element){
		// Divides x by 30 (the integer result of 360/12) and rounds, so x = 350 gives 12, which
		// wraps to column 0; y is truncated. Reading clears the cell, so a second read of the same
		// cell returns zeros.
		int ex = (int)Mathf.Round(element.x/(360/levelX));
		int ey = (int)element.y;
		if(ex==levelX) ex=0;
		int[] res = new int[2]{_matrix[ex,ey][0],_matrix[ex,ey][1]};
		_matrix[ex,ey][0] = 0;
		_matrix[ex,ey][1] = 0;
		return res;
	}
}
