<?xml version="1.0" encoding="utf-8"?>
<!-- Text mostly: the text page of common.xslt with the pictures shown, their short description as
     alternative text, a link to the long description (or a chart's data) that follows them. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<!-- notes and pictures turned to text go as in text only -->
	<xsl:template match="*[@IsSpeakerNote = 'true'] | *[@IsReviewNote = 'true'] | *[@UseTextFrame = 'true']" priority="5">
		<xsl:apply-imports/>
	</xsl:template>

	<xsl:template match="Image">
		<p class="image"><img src="../images/{PathName}" alt=""/></p>
	</xsl:template>
	<xsl:template match="DecorativeImage | ImageWithShortDescription">
		<p class="image"><img src="../images/{PathName}" alt="{Description}"/></p>
	</xsl:template>
	<xsl:template match="WordArt">
		<p class="image wordart"><img src="../images/{PathName}" alt="{Text}"/></p>
	</xsl:template>
	<xsl:template match="InformativeImage">
		<div class="image informative">
			<img src="../images/{PathName}" alt="{Description}"/>
			<xsl:text> </xsl:text>
			<a href="#ld-{generate-id()}"><xsl:value-of select="$STR_long_description"/></a>
		</div>
		<xsl:call-template name="long-description"/>
	</xsl:template>
	<xsl:template match="Chart">
		<div class="image chart">
			<img src="../images/{PathName}">
				<xsl:attribute name="alt">
					<xsl:choose>
						<xsl:when test="normalize-space(Caption) != ''"><xsl:value-of select="Caption"/></xsl:when>
						<xsl:otherwise><xsl:value-of select="$STR_chart_image"/></xsl:otherwise>
					</xsl:choose>
				</xsl:attribute>
			</img>
			<xsl:text> </xsl:text>
			<a href="#ld-{generate-id()}"><xsl:value-of select="$STR_long_description"/></a>
		</div>
		<xsl:call-template name="chart-table"/>
	</xsl:template>
</xsl:stylesheet>
