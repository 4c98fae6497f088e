<?xml version="1.0" encoding="utf-8"?>
<!-- The graphic version of a slide at one resolution: the slide's picture (slideN.png beside the page),
     links to the same slide at the lower and higher resolutions, and the speaker notes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<xsl:variable name="ImagePage" select="true()"/>

	<xsl:template name="page-content">
		<h1><xsl:apply-templates select="$Unit" mode="page-title"/></h1>
		<p class="slideimage">
			<img src="{$ThisPageName}.png">
				<xsl:attribute name="alt">
					<xsl:choose>
						<xsl:when test="normalize-space($Unit/SlideTitle) != ''"><xsl:value-of select="$Unit/SlideTitle"/></xsl:when>
						<xsl:otherwise><xsl:value-of select="concat($STR_image_of_slide, ' ', $SlideNumberToRender)"/></xsl:otherwise>
					</xsl:choose>
				</xsl:attribute>
			</img>
		</p>
		<ul class="navigation">
			<li>
				<xsl:call-template name="zoom">
					<xsl:with-param name="dir" select="$LowerResolutionDirectory"/>
					<xsl:with-param name="text" select="$STR_zoom_out"/>
				</xsl:call-template>
			</li>
			<li>
				<xsl:call-template name="zoom">
					<xsl:with-param name="dir" select="$HigherResolutionDirectory"/>
					<xsl:with-param name="text" select="$STR_zoom_in"/>
				</xsl:call-template>
			</li>
		</ul>
		<xsl:call-template name="speaker-notes"/>
	</xsl:template>

	<xsl:template name="zoom">
		<xsl:param name="dir"/>
		<xsl:param name="text"/>
		<xsl:choose>
			<xsl:when test="$dir != ''"><a href="../{$dir}/{$ThisPageName}.html"><xsl:value-of select="$text"/></a></xsl:when>
			<xsl:otherwise><span class="inactive"><xsl:value-of select="$text"/></span></xsl:otherwise>
		</xsl:choose>
	</xsl:template>
</xsl:stylesheet>
