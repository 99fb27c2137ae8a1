Shader "Custom/UnlitTextureGreyscale" {
	Properties {
		_MainTex ("Texture", 2D) = "white" {}
		_Color ("Tint (alpha: greyness)", Color) = (1,1,1,1)
	}
	SubShader {
		Pass {
			Lighting Off
			SetTexture [_MainTex] { constantColor [_Color] combine texture * constant }
		}
	}
}
